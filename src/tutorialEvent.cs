/*
 * A trigger zone that stops the run at a lesson point. On contact it disables its own collider so
 * it fires only once, switches the player's tutorialMode, and hands its icons and icon delay to
 * the tutorial manager before pausing the game and the player's animation. For lance lessons it
 * also clears LanceAimed and shows the target hit box.
 */
using UnityEngine;

public class TutorialEvent : MonoBehaviour {

	public tutorialinput.TutorialMode tutorialMode = tutorialinput.TutorialMode.None;
	private BoxCollider2D col;
	private tutorial game;
	public GameObject icon;
	public GameObject icon2;
	public GameObject icon3;
	public float IconDisableWaitTimer = 1f;
	private tutorialinput playerInput;
	public bool AimLance;
	public GameObject LanceTargetHitBox;
	// Use this for initialization
	void Awake ()
	{
		col = GetComponent<BoxCollider2D>();
		game = GameObject.FindWithTag("GameManager").GetComponent<tutorial>();
		playerInput = GameObject.Find("Player").GetComponent<tutorialinput>();

	}
	
	void Start()
	{
		if(icon3 != null)
		{
			// Icon3 is handed over at Start so UnPause has an object to hide.
			game.Icon3 = icon3;
		}
	}
	
	void OnTriggerEnter2D()
	{
		if(AimLance)
		{
			playerInput.LanceAimed = false;
			LanceTargetHitBox.SetActive(true);
		}
		col.enabled = false;
		playerInput.tutorialMode = tutorialMode;
		game.Icon = icon;
		game.Icon2 = icon2;
		if(icon3 != null)
		{
		icon3.SetActive(true);
		}
		game.IconDisableWait = IconDisableWaitTimer;
		game.Pause();
		playerInput.PauseAnimation();
	}
}
