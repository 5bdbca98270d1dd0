/*
 * Scrolls its object sideways each frame by the tutorial component's speed times speedFactor,
 * scaled by deltaTime, except while that component reports paused.
 */
using UnityEngine;

public class tutorialBGmove : MonoBehaviour {
    private tutorial game;
    private Vector2 moveAmount;
    public float speedFactor;
    
    private void Awake() {
        game = GameObject.Find("GameManager").GetComponent<tutorial>();
    }
    
    private void Update() {
        if (!game.IsPaused) {
            moveAmount.Set(game.speed * speedFactor, 0f);
            transform.Translate(moveAmount * Time.deltaTime);
        }
    }
}
