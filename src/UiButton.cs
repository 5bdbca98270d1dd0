/*
 * An animated menu button: pressing fires the Pressed trigger, releasing or leaving fires
 * Released, and a completed click sends this object's name to MenuUi.ButtonPressed.
 */
using UnityEngine;

public class UiButton : MonoBehaviour {
	
	private MenuUi UI;
	
	public Animator animator;


	// Use this for initialization
	void Start () {
		UI = GameObject.Find("Main Camera").GetComponent<MenuUi>();
	}
	
	void OnMouseDown(){
		animator.SetTrigger("Pressed");
	}
	
	void OnMouseUpAsButton(){
		animator.SetTrigger("Released");
		this.UI.ButtonPressed(gameObject.name);
	}
	
	void OnMouseExit(){
		animator.SetTrigger("Released");
		
	}
}
