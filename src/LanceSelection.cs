/*
 * Keeps the Lance, Horse and DashingHair renderers showing the sprites at lanceIndex, horseIndex
 * and helmetIndex. Awake loads the indices from PlayerSave and starts UpdateSelections every 0.25
 * seconds, so later changes to the public indices appear within a quarter second.
 */
using UnityEngine;

public class LanceSelection : MonoBehaviour {
    public Sprite[] lanceSprites;
    public Sprite[] horseSprites;
    public Sprite[] helmetSprites;
    private SpriteRenderer lance;
    private SpriteRenderer horse;
    private SpriteRenderer helmet;
    public int lanceIndex;
    public int horseIndex;
    public int helmetIndex;
    public float valuee = 0.1f;

    private void Awake() {
        lance = GameObject.Find("Lance").GetComponent<SpriteRenderer>();
        horse = GameObject.Find("Horse").GetComponent<SpriteRenderer>();
        helmet = GameObject.Find("DashingHair").GetComponent<SpriteRenderer>();
        lanceIndex = PlayerSave.GetCurrentLance();
        horseIndex = PlayerSave.GetCurrentHorse();
        helmetIndex = PlayerSave.GetCurrentHelmet();
        InvokeRepeating("UpdateSelections", 0f, 0.25f);
    }

    private void UpdateSelections() {
        // Colours are reset to white first so that an unlocked item loses the darkening left by
        // the previous tick.
        lance.renderer.material.color = Color.white;
        horse.renderer.material.color = Color.white;
        helmet.renderer.material.color = Color.white;

        lance.sprite = lanceSprites[lanceIndex];
        // A true lock result tints the sprite gray at valuee per channel; the default of 0.1 is
        // near black.
        if (PlayerSave.GetLanceLock(lanceIndex)) {
            lance.renderer.material.color = new Color(valuee, valuee, valuee, 1f);
        }

        horse.sprite = horseSprites[horseIndex];
        if (PlayerSave.GetHorseLock(horseIndex)) {
            horse.renderer.material.color = new Color(valuee, valuee, valuee, 1f);
        }

        helmet.sprite = helmetSprites[helmetIndex];
        if (PlayerSave.GetHelmetLock(helmetIndex)) {
            helmet.renderer.material.color = new Color(valuee, valuee, valuee, 1f);
        }
    }
}
