/*
 * The finish trigger: when the player enters it, it pauses the player's animation, marks the
 * tutorial as played and calls PlayerSave.LockLevel for level 1 with false. It then sets level 1
 * as current, saves and stops the game.
 */
using UnityEngine;

public class tutorialEnd : MonoBehaviour {

	private tutorialinput input;
	private tutorial game;
	void Awake()
	{
		input = GameObject.FindWithTag("Player").GetComponent<tutorialinput>();
		game = GameObject.FindWithTag("GameManager").GetComponent<tutorial>();
	}
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.tag == "Player")
		{
			input.PauseAnimation();
			PlayerSave.SetTutorialPlayed(true);
			PlayerSave.LockLevel(1, false);
			StaticVariables.currentLevelIndex = 1;
			StaticVariables.level = 1;
			PlayerSave.Save();
			game.StopGame();
		}
	}
}
