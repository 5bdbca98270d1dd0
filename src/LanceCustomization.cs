/*
 * Shows the saved customization on this object. Its GameObject name picks whether the PlayerSave
 * lance, horse or helmet index selects the sprite, so sprites must be long enough for that saved
 * index.
 */
using UnityEngine;

public class LanceCustomization : MonoBehaviour {
    public Sprite[] sprites;
    
    private void Start() {
        switch (gameObject.name) {
        case "Lance":
            gameObject.GetComponent<SpriteRenderer>().sprite = sprites[PlayerSave.GetCurrentLance()];
            break;
        case "Horse":
            gameObject.GetComponent<SpriteRenderer>().sprite = sprites[PlayerSave.GetCurrentHorse()];
            break;
        case "DashingHair":
            gameObject.GetComponent<SpriteRenderer>().sprite = sprites[PlayerSave.GetCurrentHelmet()];
            break;
        }
    }
}
