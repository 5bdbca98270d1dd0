/*
 * Cancel button of the unlock popup: it plays the menu sound, runs POPDOWN, restores the default
 * sprite and clears the unlocking flag on newScroll.
 */
using UnityEngine;

public class unlockNoButton : MonoBehaviour {

    public Sprite Default, Pressed;
    private SpriteRenderer SR;
    public newScroll SI;
    public Animator anim;

	void Awake () {
        SR = GetComponent<SpriteRenderer>();
	}

    void OnMouseDown()
    {
        SR.sprite = Pressed;
    }

    void OnMouseExit()
    {
        SR.sprite = Default;
    }

    void OnMouseUpAsButton()
    {
        AudioManager._PlaySound("MenuButton");
		
		anim.SetTrigger("POPDOWN");
		SR.sprite = Default;
		
		SI.unlocking = false;
    }
}
