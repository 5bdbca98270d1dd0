/*
 * Each unpaused frame slides the object along world x at game.speed times speedFactor units per
 * second; with speed 4 and factor 1.5 it moves 6 units a second.
 */
using UnityEngine;

public class tutorialTranslate : MonoBehaviour {

	private Vector2 moveAmount;
    public float speedFactor = 1f;
	public float FramesPerSecond = 60f;
    private tutorial game;

    private void Awake()
    {
		game = GameObject.FindWithTag("GameManager").GetComponent<tutorial> ();
    }

	void Update ()
	{
	    if (!game.IsPaused)
		{
		    moveAmount.Set(game.speed * speedFactor, 0);
			Move ();
		}
	}

	//Move using the velocity amount
	void Move()
	{
		gameObject.transform.Translate(moveAmount * Time.deltaTime, Space.World);
	}
}
