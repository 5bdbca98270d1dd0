/*
 * Handles the Escape key, which is also the Android back button. While the game is paused it
 * returns to level selection. Otherwise it quits when quit is set, or loads levelName.
 */
using UnityEngine;

public class HWBack : MonoBehaviour {

    public string levelName;
    public bool quit;
    private Game game;

    void Start()
    {
        game = GameObject.Find("GameManager").GetComponent<Game>();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // When paused, the back key leaves to level selection.
            if (game.IsPaused)
            {
                // Assets are unloaded and memory collected before each level load.
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                Application.LoadLevel("levelSelection");
            }
            else if (quit)
            {
                Application.Quit();
            }
            else
            {
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                Application.LoadLevel(levelName);
            }
        }
    }
}
