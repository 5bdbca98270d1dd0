/*
 * Plays a story as a series of panels. Each SwitchState, from a tap or after defaultInterval
 * seconds, activates the next panel in Ruudut. The call after the last panel shows the loading
 * screen and loads newTutorial one second later. Escape jumps to levelSelection.
 */
using UnityEngine;
using System.Collections.Generic;

public class Story : MonoBehaviour {
    public int state;
    public GameObject loadingScreen;
    public List<GameObject> Ruudut;
    private float timer;
    public float defaultInterval = 3f;

    private void Start() {
        timer = Time.time + defaultInterval;
        loadingScreen.SetActive(false);
    }

    private void OnMouseDown() {
        SwitchState();
    }

    private void Update() {
        if (Input.GetKey(KeyCode.Escape)) {
            // Unused assets are released and garbage is collected before the scene changes.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            Application.LoadLevel("levelSelection");
        }

        if (timer < Time.time) {
            SwitchState();
        }
    }

    public void SwitchState() {
        if (state < Ruudut.Count) {
            Ruudut[state].SetActive(true);
        } else if (state == Ruudut.Count) {
            loadingScreen.SetActive(true);
            Invoke("load", 1f);
        }
        timer = defaultInterval + Time.time;
        state += 1;
    }

    private void load() {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        Application.LoadLevel("newTutorial");

    }
}
