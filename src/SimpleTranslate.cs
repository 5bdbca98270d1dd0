using UnityEngine;

public class SimpleTranslate : MonoBehaviour {
	
	public float speedFactor = 1f;
	public float FramesPerSecond = 60f;
    private Vector2 moveAmount;
    Game game;
    // Use this for initialization
    void Awake () {

        game = GameObject.FindWithTag("GameManager").GetComponent<Game>();
    }
	
	// Update is called once per frame
	void Update ()
    {

       // Scenery stops moving while the game is paused.
       if (!game.IsPaused)
       {
           moveAmount.Set(game.speed * speedFactor, 0);
           Move();
       }
	}
	
	void Move(){
        // HTC One has about 30 fps, so we have to account for it by using Time.deltaTime 
        gameObject.transform.Translate((moveAmount * Time.deltaTime));
		
	}
}
