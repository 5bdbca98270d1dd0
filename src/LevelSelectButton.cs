/*
 * A sprite button that, on release, plays the menu sound and tells the newScroll on the object
 * named "new" to load a level.
 */
using UnityEngine;

public class LevelSelectButton : MonoBehaviour {
	
	public Sprite Default;
	public Sprite Pressed;
	
	private SpriteRenderer SR;
    private newScroll select;
	// Use this for initialization
	void Awake () {
	
        select = GameObject.Find("new").GetComponent<newScroll>();
	}
	
	// Use this for initialization
	void Start () {
		SR = GetComponent<SpriteRenderer>();
	}
	
	void OnMouseExit(){
		// Dragging off restores the default sprite.
		SR.sprite = Default;
	}
	
	void OnMouseDown(){
		SR.sprite = Pressed;
	}
	
	void OnMouseUpAsButton(){
		AudioManager._PlaySound("MenuButton");
        
        select.loadLevel();
	}
}
