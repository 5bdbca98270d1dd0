/*
 * Keeps its object alive across scene loads and hides it once the next scene has loaded.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		DontDestroyOnLoad(gameObject);
	}

    void OnLevelWasLoaded()
    {
        gameObject.SetActive(false);
    }
}
