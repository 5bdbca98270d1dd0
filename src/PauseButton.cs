/*
 * A pause toggle drawn as a sprite that shows Pressed while held and Default once the pointer
 * leaves. Releasing over it pauses the game; if the game is already paused, it resumes through the
 * countdown with StartCountdown(0f) instead of unpausing at once.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {

    public Sprite Default, Pressed;
    private SpriteRenderer SR;
    private Countdown countdown;
    private Game game;

	// Use this for initialization
	void Awake () {
        SR = GetComponent<SpriteRenderer>();
        countdown = GameObject.Find("Countdown").GetComponent<Countdown>();
        game = GameObject.Find("GameManager").GetComponent<Game>();
	}
	
    void OnMouseExit()
    {
        SR.sprite = Default;
    }

    void OnMouseDown()
    {
        SR.sprite = Pressed;
    }

    void OnMouseUpAsButton()
    {
        if(!game.IsPaused)
         {
            game.Pause();
        }
        else
        {
            countdown.StartCountdown(0f);
        }
    }
}
