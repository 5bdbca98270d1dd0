/*
 * Back control for the level select, driven by the Escape key or a tap. If the newScroll popup is
 * open, as unlocking shows, it plays POPDOWN and clears the flag; otherwise it frees unused assets
 * and loads the LevelName scene, which is UI by default. The sprite shows Pressed while held.
 */
using UnityEngine;

public class levelSelectionBackButton : MonoBehaviour {

    public string LevelName = "UI";
    public Sprite Default, Pressed;
    private SpriteRenderer SR;
    public Animator POPUP;
    public newScroll SI;

	// Use this for initialization
	void Start () {
        SR = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
	
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            AudioManager._PlaySound("MenuButton");

			if(SI.unlocking)
			{
                POPUP.SetTrigger("POPDOWN");
				SI.unlocking = false;
			}
			else
			{
				Resources.UnloadUnusedAssets();
				System.GC.Collect();

				Application.LoadLevel(LevelName);
			}
        }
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
	
		if(SI.unlocking)
		{
            POPUP.SetTrigger("POPDOWN");
			SI.unlocking = false;
		}
        else
        {
		
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		
            Application.LoadLevel(LevelName);
        }
		
		SR.sprite = Default;
    }
}
