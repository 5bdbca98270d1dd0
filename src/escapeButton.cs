using UnityEngine;

public class escapeButton : MonoBehaviour {
	
	// Update is called once per frame
	public string levelName;

	void Update () {
		
		if (Input.GetKeyDown(KeyCode.Escape)) { 
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
           // levelName is set per scene in the inspector.
           Application.LoadLevel(levelName);
        }
	}
}
