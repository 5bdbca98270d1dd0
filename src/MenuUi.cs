/*
 * Handles menu button presses by the name of the pressed object. Each press plays the menu sound,
 * then loads a scene, toggles the settings lance or toggles audio mute. Before a scene load it
 * unloads unused assets and forces a garbage collection, so memory is freed before the next scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuUi : MonoBehaviour {

    private UiLance lance;

    /* Variables to mute / unmute construct */
    private bool mute = false;
    private float masterVolumeTemp;

	private static Dictionary<string, int> av;

	// Use this for initialization
	void Start () {


        // The scene needs an object named SettingsLance with a UiLance, or the BtnSettings case
        // has nothing to toggle.
        lance = GameObject.Find("SettingsLance").GetComponent<UiLance>();
	}


	/// <summary>
	/// An unknown name still plays the sound but does nothing else.
	/// </summary>
	public void ButtonPressed(string name){
        AudioManager._PlaySound("MenuButton");
        switch (name)
        {
            case "BtnCustomise":
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                Application.LoadLevel("customize");
                break;

            case "BtnPlay":
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                Application.LoadLevel("levelSelection");
                break;

            //Opens and closes lance menu
            case "BtnSettings":
                lance.ToggleLance();
                    
                break;
            //mutes the audio
            case "BtnMusic":
                AudioManager._Mute();
                break;

            case "BtnCredits":
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                Application.LoadLevel("credits");
                break;
        }
    }
}
