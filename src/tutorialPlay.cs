/*
 * Works as a sprite button: pressing shows Pressed and leaving shows Default. A full click plays a
 * sound, then either shows loadingScreen and loads LevelName after one second, or reloads the
 * current scene at once when LoadedLevel is set.
 */
using UnityEngine;
using System.Collections;
using System;

public class tutorialPlay : MonoBehaviour {

	public string LevelName = "customize";
	public bool LoadedLevel = false;

    public Sprite Default;
    public Sprite Pressed;
    private SpriteRenderer SR;

    public GameObject loadingScreen;

    // Use this for initialization
    void Start()
    {
        SR = GetComponent<SpriteRenderer>();
    }

    void OnMouseExit()
    {
        SR.sprite = Default;
    }

    void OnMouseDown()
    {
        SR.sprite = Pressed;
    }

    void OnMouseUpAsButton()
    {
        AudioManager._PlaySound("MenuButton");
        if (!LoadedLevel)
        {
            loadingScreen.SetActive(true);
            StartCoroutine("loadLevel");
        }
        else
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            // Both paths free unused assets and collect garbage before loading.
            Application.LoadLevel(Application.loadedLevel);
        }
    }

    IEnumerator loadLevel()
    {
        yield return new WaitForSeconds(1f);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        Application.LoadLevel(LevelName);
    }

    
}
