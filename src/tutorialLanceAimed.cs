/*
 * A clickable target that, on mouse down, sets the player's LanceAimed and hides itself.
 */
using UnityEngine;

public class tutorialLanceAimed : MonoBehaviour {

	private tutorialinput playerInput;
	// Use this for initialization
	void Awake () {
		playerInput = GameObject.Find("Player").GetComponent<tutorialinput>();
	}
	
	void OnMouseDown()
	{
		playerInput.LanceAimed = true;
		this.gameObject.SetActive(false);
	}
}
