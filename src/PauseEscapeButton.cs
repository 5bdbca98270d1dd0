using UnityEngine;

public class PauseEscapeButton : MonoBehaviour {
	
	// Use this for initialization
	public Sprite Default;
	public Sprite Pressed;
	
	private SpriteRenderer SR;
	private Countdown countdown;
	private Game game;
	// Use this for initialization

	void Awake () {

		SR = GetComponent<SpriteRenderer>();
		countdown =GameObject.Find("Countdown").GetComponent<Countdown>();
		game =  GameObject.Find("GameManager").GetComponent<Game>();
	}
	

	
	void OnMouseExit(){
		SR.sprite = Default;
	}
	
	void OnMouseDown(){
		SR.sprite = Pressed;
	
	}

    // The back key is answered by Countdown's second Escape; tapping the button does the same.
    void OnMouseUpAsButton()
    {
        countdown.End();
        game.UnPause();
        game.StopGame(false);
    }

}
