/*
 * A mute toggle button whose animator state starts from AudioManager's mute flag and flips on each
 * click. The click is then forwarded to MenuUi by object name, and MenuUi toggles the mute.
 */
using UnityEngine;

public class MusicButton : MonoBehaviour {

	private MenuUi UI;
	
	public Animator animator;
    /// <summary>
    /// true = on, false = off
    /// </summary>
    private bool pressed;

    /// <summary>
    /// temp variable for audio manager
    /// </summary>
    private float masterVolumeTemp;
	
	// Use this for initialization
	void Start () {
		UI = GameObject.Find("Main Camera").GetComponent<MenuUi>();

        // Reading the stored mute flag keeps the button's look in step with the audio after a
        // scene load.
        pressed = AudioManager.GetMute();

        if (pressed)
        {
            animator.SetTrigger("Pressed");
        }
        else
        {
            animator.SetTrigger("Released");
        }
    }
	
	void OnMouseUpAsButton(){
        if (!pressed)
        {
            animator.SetTrigger("Pressed");
            pressed = true;
        }
        else
        {
            animator.SetTrigger("Released");
            pressed = false;
        }
        this.UI.ButtonPressed(gameObject.name);
    }
}
