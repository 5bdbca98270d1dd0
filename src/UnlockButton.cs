/*
 * Opens the unlock popup for one item unless Unlocking is set.
 */
using UnityEngine;

public class UnlockButton : MonoBehaviour {
    public Animator UnlockScreen;
    public UnlockYesCustomize yesButton;
    public TextMesh cost;
    private int icost;
    public GameObject particle;
    public bool Unlocking;
    public int SelectedIndex;
    public string Type;

    public int Cost {
        get { return icost; }
        set {
            // The particle is shown only when the current coins cover the cost, and that check
            // happens only when Cost is assigned.
            if (PlayerSave.GetCoinAmount() >= value) {
                particle.SetActive(true);
            } else {
                particle.SetActive(false);
            }
            icost = value;
        }
    }
    private void OnMouseUpAsButton() {
        if (Unlocking == false) {
            this.cost.text = icost.ToString();
            // Resetting POPDOWN first keeps a pending close trigger from firing after the popup
            // opens; Type and SelectedIndex are then copied onto yesButton.
            UnlockScreen.ResetTrigger("POPDOWN");
            UnlockScreen.SetTrigger("POPUP");
            yesButton.Type = this.Type;
            yesButton.SelectedIndex = this.SelectedIndex;
        }
    }
}
