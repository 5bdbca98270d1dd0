/*
 * Fires the "TAP" trigger on the assigned Animator whenever TAP is called.
 */
using UnityEngine;

public class Tap : MonoBehaviour {

    public Animator TapEffect;
    
    public void TAP()
    {
        TapEffect.SetTrigger("TAP");
    }
}
