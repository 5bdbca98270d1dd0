/*
 * Button that shows Pressed while held. A completed click plays the MenuButton sound and fires
 * POPDOWN on anim; that sound name must be registered with AudioManager, because an unknown name
 * throws.
 */
using UnityEngine;

public class UnlockNoCustomize : MonoBehaviour {
    public Sprite Default;
    public Sprite Pressed;
    private SpriteRenderer SR;
    public Animator anim;

    private void Awake() {
        SR = GetComponent<SpriteRenderer>();
    }

    private void OnMouseDown() {
        SR.sprite = Pressed;
    }

    private void OnMouseExit() {
        SR.sprite = Default;
    }

    private void OnMouseUpAsButton() {
        AudioManager._PlaySound("MenuButton");
        anim.SetTrigger("POPDOWN");
        SR.sprite = Default;
    }
}
