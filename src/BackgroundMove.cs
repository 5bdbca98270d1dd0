/*
 * Scrolls its object sideways each frame by the game's speed times speedFactor, scaled by
 * deltaTime, and holds still while the game is paused.
 */
using UnityEngine;

public class BackgroundMove : MonoBehaviour {
    private Game game;
    private Vector2 moveAmount;
    public float speedFactor;
    
    private void Awake() {
        game = GameObject.Find("GameManager").GetComponent<Game>();
    }
    
    private void Update() {
        if (!game.IsPaused) {
            moveAmount.Set(game.speed * speedFactor, 0f);
            transform.Translate(moveAmount * Time.deltaTime);
        }
    }
}
