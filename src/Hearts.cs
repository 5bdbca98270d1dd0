/*
 * Shows a heart count by swapping the sprite of this object's SpriteRenderer, which Start fetches.
 */
using UnityEngine;

public class Hearts : MonoBehaviour {

	public SpriteRenderer heart1;

	public Sprite[] hearts = new Sprite[2]; 
	// Use this for initialization
	void Start () {

        heart1 = gameObject.GetComponent<SpriteRenderer>();

	}
	
	public void SetHearts(int amount){
        // Amounts other than 1 or 2 keep the current sprite.
        switch (amount)
        {
            case 1:
                heart1.sprite = hearts[0];
                break;
            case 2:
                heart1.sprite = hearts[1];
                break;
        }
	}
}
