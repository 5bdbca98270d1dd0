/*
 * Confirm button for buying a customization item. It swaps sprites on press and release. On click
 * it checks the coin total against the cost shown in the Cost text and checks whether the selected
 * item, of the kind named by Type, is still locked. On success it unlocks the item, deducts the
 * cost, hides the item's Lock child in the matching selector, plays POPDOWN, saves and refreshes
 * the coin label.
 */
using UnityEngine;

public class UnlockYesCustomize : MonoBehaviour {

    public Sprite Default;
    public Sprite Pressed;
    private SpriteRenderer SR;
    public Animator anim;
    private menuCoins coinsLabel;
    public string Type;
    public TextMesh Cost;
    public newScroll sinput;
    public int SelectedIndex;
    void Awake() 
    {
        coinsLabel = GameObject.FindGameObjectWithTag("CoinScore").GetComponent<menuCoins>();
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
        bool upgrading = false;
        switch (Type)
        {
            case "ArmorIcon":
                // int.Parse throws if Cost.text is not a plain integer.
                if (PlayerSave.GetCoinAmount() >= int.Parse(Cost.text) && PlayerSave.GetHelmetLock(SelectedIndex))
                {
                    PlayerSave.UnLockHelmet(true, SelectedIndex);
                    upgrading = true;
                }
                break;
            case "LanceIcon":
                if (PlayerSave.GetCoinAmount() >= int.Parse(Cost.text) && PlayerSave.GetLanceLock(SelectedIndex))
                {
                    PlayerSave.UnLockLance(true, SelectedIndex);
                    upgrading = true;
                }
                break;
            case "HorseIcon":
                if (PlayerSave.GetCoinAmount() >= int.Parse(Cost.text) && PlayerSave.GetHorseLock(SelectedIndex))
                {
                    PlayerSave.UnLockHorse(true, SelectedIndex);
                    upgrading = true;
                }
                break;
            default:
                break;
        }
        if (upgrading)
        {
            PlayerSave.AddCoins(-int.Parse(Cost.text));
            // The path is the object named Type, then its child named by the index, then that
            // child's Lock child.
            GameObject.Find(Type).transform.FindChild(SelectedIndex.ToString()).FindChild("Lock").gameObject.SetActive(false);
            anim.SetTrigger("POPDOWN");
            PlayerSave.Save();
            coinsLabel.SetCoinAmount(PlayerSave.GetCoinAmount());
        }
        // The pressed sprite is reset whether or not the purchase went through.
        SR.sprite = Default;

    }
}
