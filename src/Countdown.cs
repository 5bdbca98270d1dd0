/*
 * Pauses the game with Escape and runs a sprite countdown before play resumes.
 */
using UnityEngine;
using System.Collections;

public class Countdown : MonoBehaviour {
    private bool canPause = true;
    private SpriteRenderer text;
    private Game game;
    private GameObject pauseButton;
    private GameObject pauseEscapeButton;
    private bool cakeShown;
    public Sprite[] sprites;
    
    public void Awake() {
        // GameObject.Find returns only active objects, so both buttons are cached here before they
        // are hidden.
        pauseButton = GameObject.Find("PauseButton");
        pauseEscapeButton = GameObject.Find("EscapeButton");
        pauseEscapeButton.SetActive(false);
        pauseButton.SetActive(false);
        text = gameObject.GetComponent<SpriteRenderer>();
        game = GameObject.Find("GameManager").GetComponent<Game>();
    }
    
    /// <summary>
    /// After the delay, each sprite is shown for one second, then the game is unpaused and Escape
    /// pausing is allowed again; three sprites take three seconds plus the wait.
    /// </summary>
    private IEnumerator Wait(float wait = 0f) {
        yield return new WaitForSeconds(wait);
        pauseButton.SetActive(false);
        pauseEscapeButton.SetActive(false);
        for (int i = 0; i < sprites.Length; i++) {
            text.sprite = sprites[i];
            yield return new WaitForSeconds(1f);
        }
        game.UnPause();
        canPause = true;
        text.sprite = null;
    }
    
    public void StartCountdown(float wait = 0f) {
        StartCoroutine(Wait(wait));
    }
    
    public void End() {
        pauseButton.SetActive(false);
        pauseEscapeButton.SetActive(false);
    }
    
    private void Update() {
        // The first Escape pauses the game and shows the buttons. A second one, while canPause is
        // false, hides them, unpauses and calls StopGame(false). canPause becomes true again only
        // when a countdown finishes.
        if (Input.GetKeyDown(KeyCode.Escape) == true) {
            if (canPause == true) {
                game.Pause();
                canPause = false;
                pauseButton.SetActive(true);
                pauseEscapeButton.SetActive(true);
            } else {
                End();
                game.UnPause();
                game.StopGame(false);
            }
        }
    }
}
