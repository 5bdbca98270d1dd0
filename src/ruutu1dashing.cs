/*
 * PrincessIlmesty moves the linked Story on by one state.
 */
using UnityEngine;

public class ruutu1dashing : MonoBehaviour {
    public Story story;
    private void Update() {

    }

    public void PrincessIlmesty() {
        story.SwitchState();
    }
}
