/*
 * Recycles a pool of three background copies so that the scrolling scene always gets a new piece
 * after the last one placed. While the game is running, each frame checks whether lastBackground
 * has passed the middle of the screen. When it has, a spare copy is placed to its right and
 * becomes the new lastBackground.
 */
using UnityEngine;

public class Background : MonoBehaviour {
    private Vector3 offset;
    private Game game;
    public GameObject lastBackground;
    public GameObject prefab;
    public GameObject[] pool;
    private float offset1;
    
    private void Start() {
        game = GameObject.Find("GameManager").GetComponent<Game>();
        pool = new GameObject[3];
        offset1 = -18.7f;
        offset = new Vector3(offset1, 0, 0);
        for (int i = 0; i < pool.Length; i++) {
            pool[i] = Instantiate(prefab) as GameObject;
            pool[i].SetActive(false);
        }
    }
    
    private void Update() {
        if (!game.IsPaused) {
            // Scans from the end of the pool; active pieces met before the first inactive one are
            // disabled once they lie more than a screen width left of the screen. Offset x is
            // -18.7 - speed*deltaTime, so the new piece sits 18.7 + speed*deltaTime to the right;
            // with speed 0 that is 18.7.
            if (Camera.main.WorldToScreenPoint(lastBackground.transform.position).x < Screen.width / 2) {
                for (int i = pool.Length - 1; i > -1; --i) {
                    if (!pool[i].activeSelf) {
                        offset.Set(offset1 - game.speed * Time.deltaTime, 0f, 0f);
                        pool[i].transform.position = lastBackground.transform.position - offset;
                        pool[i].SetActive(true);
                        lastBackground = pool[i];
                        break;
                    } else if (Camera.main.WorldToScreenPoint(pool[i].transform.position).x < -Screen.width) {
                        pool[i].SetActive(false);
                    }
                }
            }
        }
    }
}
