/*
 * Plays the POPUP animation each time the object is enabled; Awake caches the Animator before the
 * first OnEnable.
 */
using UnityEngine;

public class Customize300window : MonoBehaviour {
    private Animator anim;
    
    private void Awake() {
        anim = GetComponent<Animator>();
    }

    private void OnEnable() {
        anim.SetTrigger("POPUP");
    }
}
