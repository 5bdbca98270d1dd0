/*
 * A sprite button that loads LevelName, or reloads the current scene when LoadedLevel is set,
 * after unloading unused assets and forcing a garbage collection.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour {
	public bool LoadedLevel;
	public Sprite Default;
	public Sprite Pressed;
	public string LevelName="customize";
	private SpriteRenderer SR;

	// Use this for initialization
	void Start () {
		SR = GetComponent<SpriteRenderer>();
	}
	
	void OnMouseExit(){
		SR.sprite = Default;
	}
	
	void OnMouseDown(){
		SR.sprite = Pressed;

	}
	
	void OnMouseUpAsButton(){
		AudioManager._PlaySound("MenuButton");
		if(!LoadedLevel)
		{
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
			Application.LoadLevel(LevelName);
		}
		else
		{
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            // Reloading by index restarts the scene that is running now.
            Application.LoadLevel(Application.loadedLevel);
		}
	}
}
