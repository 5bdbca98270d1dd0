/*
 * Confirm button of the unlock popup. It unlocks the selected level only while that level is still
 * locked and the saved coins cover its NewLevelInfo cost. It then hides the first child of the
 * object named after the level index, closes the popup, saves, clears unlocking, and refreshes the
 * coin label and sparkles.
 */
using UnityEngine;

public class unlockYesButton : MonoBehaviour {

    public Sprite Default, Pressed;
    private SpriteRenderer SR;
    public Animator anim;
    private menuCoins coinsLabel;
    public newScroll sinput;

	void Awake () {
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
        // Without enough coins only the sprite resets, and the popup stays open.
        if(PlayerSave.GetCoinAmount() >= sinput.Levels[sinput.selected].GetComponent<NewLevelInfo>().Cost &&
            PlayerSave.GetLevelLock(sinput.selected))
        {
            // Adding the negative cost deducts it; for example, 120 coins and a cost of 100 leave
            // 20.
            PlayerSave.AddCoins(-sinput.Levels[sinput.selected].GetComponent<NewLevelInfo>().Cost);
            PlayerSave.LockLevel(sinput.selected, false);
            GameObject.Find(sinput.selected.ToString()).transform.GetChild(0).gameObject.SetActive(false);
            anim.SetTrigger("POPDOWN");
			
            PlayerSave.Save();
            sinput.unlocking = false;

            coinsLabel.SetCoinAmount(PlayerSave.GetCoinAmount());
            
            sinput.UpdateSparkles();
        }

        SR.sprite = Default;
    }
}
