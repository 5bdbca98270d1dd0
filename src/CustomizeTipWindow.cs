/*
 * Closes the tip window by deactivating it when it is clicked and released.
 */
using UnityEngine;

public class CustomizeTipWindow : MonoBehaviour {
    private void OnMouseUpAsButton() {
        gameObject.SetActive(false);
    }
}
