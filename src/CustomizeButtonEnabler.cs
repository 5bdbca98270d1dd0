/*
 * Sets the Unlocking flag on every listed UnlockButton; while it is true, those buttons ignore
 * clicks and open no unlock popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomizeButtonEnabler : MonoBehaviour {
    public List<UnlockButton> buttons;
    
    public void Enable() {
        foreach (UnlockButton button in buttons) {
            button.Unlocking = true;
        }
    }
    
    public void Disable() {
        foreach (UnlockButton button in buttons) {
            button.Unlocking = false;
        }
    }
}
