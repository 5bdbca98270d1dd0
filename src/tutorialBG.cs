/*
 * Recycles three pooled copies of a background prefab to tile the scrolling background. While the
 * game is unpaused and the current last tile has moved left of the screen's horizontal middle, it
 * walks the pool from the end. It places the first inactive tile just right of the last tile and
 * makes it the new last tile. Active tiles passed on the way are deactivated once they are more
 * than a screen width past the left edge.
 */
using UnityEngine;

public class tutorialBG : MonoBehaviour {

    public GameObject lastBackground;
    public GameObject prefab;
    public GameObject[] pool;
    private tutorial game;
    private Vector3 offset;
    private float offset1;

    void Start()
    {
        game = GameObject.Find("GameManager").GetComponent<tutorial>();
        pool = new GameObject[3];
        offset1 = -18.8f;
        offset = new Vector3(offset1,0,0);
		for(int i = 0; i < pool.Length; i++)
		{
			pool[i] = Instantiate(prefab) as GameObject;
			pool[i].SetActive(false);
        }
    }

    void Update()
    {
        if(!game.IsPaused)
        {
            if(Camera.main.WorldToScreenPoint(lastBackground.transform.position).x < Screen.width/2)
            {
                for(int i = pool.Length - 1; i > -1; i--)
                {
                    if(!pool[i].activeSelf)
                    {
                        // The tile lands at last.x + 18.8 + speed × deltaTime; at speed -8 and a
                        // 0.016 s frame, that is 18.672 units right of the last tile.
                        offset.Set(offset1 - game.speed*Time.deltaTime,0,0);
                        pool[i].transform.position = lastBackground.transform.position - offset;
                        pool[i].SetActive(true);
                        lastBackground = pool[i];
                        break;
                    }
                    if(Camera.main.WorldToScreenPoint(pool[i].transform.position).x < -Screen.width)
                    {
                        pool[i].SetActive(false);
                    }
                            
                }
            }
        }
    }
}
