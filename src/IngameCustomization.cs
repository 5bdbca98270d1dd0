/*
 * Applies the saved look to the object it sits on, chosen by the object's name: Lance1 gets a
 * lance sprite, while horse and dude get animator controllers, each indexed by the matching
 * PlayerSave value. Objects with any other name are left unchanged.
 */
using UnityEngine;

public class IngameCustomization : MonoBehaviour {

    public Sprite[] lanceSprites;

    public RuntimeAnimatorController[] horseAnimators;
    public RuntimeAnimatorController[] dudeAnimators;

    Animator animator;

	// Use this for initialization
	void Start () {
        animator = gameObject.GetComponent<Animator>();

        switch(gameObject.name)
        {
        case "Lance1":
            GetComponent<SpriteRenderer>().sprite = lanceSprites[PlayerSave.GetCurrentLance()];
            break;
        case "horse":
            animator.runtimeAnimatorController = horseAnimators[PlayerSave.GetCurrentHorse()];
            break;
        case "dude":
            animator.runtimeAnimatorController = dudeAnimators[PlayerSave.GetCurrentHelmet()];
            break;
        }
	}
}
