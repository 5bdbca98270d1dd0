/*
 * Drives a level-select carousel of five screen objects whose list slots stand for fixed places: 0
 * out of view on the left, 1 left, 2 middle, 3 right, 4 out of view on the right. A swipe or
 * goLeft/goRight moves the selection one level, sends each object toward its new place through
 * LevelSelection.SetTarget, then rotates the list so each slot again means the same place. Tapping
 * a locked level opens the unlock popup and sets unlocking, which blocks navigation until the flag
 * is cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectionInput : MonoBehaviour
{
	public int levelAmount = 10;
	public bool unlocking;
	
	public List<GameObject> Screens = new List<GameObject>();
	public List<NewLevelInfo> Levels = new List<NewLevelInfo>();
	
	public int selected;
	
	private float timer;
	private bool moved;
	
	private Vector2 outLeft;
	private Vector2 left;
	private Vector2 mid;
	private Vector2 right;
	private Vector2 outRight;
	
	private Vector2 outLeftScale;
	private Vector2 leftScale;
	private Vector2 midScale;
	private Vector2 rightScale;
	private Vector2 outRightScale;
	
	/// <summary>
	/// Per-finger flag, indexed by fingerId, that is set once a finger has swiped so that one
	/// gesture moves only one level.
	/// </summary>
	private List<bool> touchMoved;

	private GameObject loadingScreen;
	public GameObject popup;
	public TextMesh costTxt;
	
	private GameObject highscoreButton;
	
	private Color txtGreen;
	private Color txtRed;
	
	void Awake()
	{
		highscoreButton = GameObject.Find("Highscores");
		highscoreButton.SetActive(false);
	
		loadingScreen = GameObject.Find("Loading");
		loadingScreen.SetActive(false);
		
		StaticVariables.princessShown = false;
	
		txtGreen = new Color(0.0f, 0.6f, 0.1f);
		txtRed = new Color(0.8f, 0.1f, 0.0f);
	
		// A List built with capacity 10 reports a Capacity of 10, so the loop adds exactly ten
		// false entries, one for each fingerId from 0 to 9.
		touchMoved = new List<bool>(10);
		
		for(int i = 0; i < touchMoved.Capacity; i++)
		{
			touchMoved.Add(false);
		}
	
		levelAmount = Levels.Count;
	
		selected = 0;
		
		// The five screens' starting placements define the places that every move reuses, so
		// Screens needs at least five entries.
		outLeftScale.x = Screens[0].transform.localScale.x;
		outLeft.x = Screens[0].transform.position.x;
		outLeft.y = Screens[0].transform.position.y;
		outLeftScale.y = Screens[0].transform.localScale.y;
		
		leftScale.x = Screens[1].transform.localScale.x;
		left.x = Screens[1].transform.position.x;
		left.y = Screens[1].transform.position.y;
		leftScale.y = Screens[1].transform.localScale.y;

		midScale.x = Screens[2].transform.localScale.x;
		mid.x = Screens[2].transform.position.x;
		mid.y = Screens[2].transform.position.y;
		midScale.y = Screens[2].transform.localScale.y;

		rightScale.x = Screens[3].transform.localScale.x;
		right.x = Screens[3].transform.position.x;
		right.y = Screens[3].transform.position.y;
		rightScale.y = Screens[3].transform.localScale.y;

		outRightScale.x = Screens[4].transform.localScale.x;
		outRight.x = Screens[4].transform.position.x;
		outRight.y = Screens[4].transform.position.y;
		outRightScale.y = Screens[4].transform.localScale.y;		
		
		// With level 0 selected nothing lies to its left, so slot 1 starts out of view; slots 2 to
		// 4 show levels 0 to 2, so Levels needs at least three entries.
		Screens[1].transform.position = outLeft;
		Screens[2].transform.position = mid;
		Screens[3].transform.position = right;
		Screens[4].transform.position = outRight;
		
		for(int i = 0; i < 3; i++)
		{
			Screens[i + 2].GetComponent<SpriteRenderer>().sprite = Levels[i].LevelIcon;
			
			Screens[i + 2].transform.GetChild(0).gameObject.SetActive(PlayerSave.GetLevelLock(i));
		}
		
		costTxt.text = "- " + Levels[selected].Cost.ToString();			
	}
	
	void Update()
	{
		if(!unlocking)
		{
			Swipe();
		}

        // moved is a 0.3 s cooldown after a swipe, and while it is set, further swipes and taps on
        // the carousel are ignored.
        if (moved && (timer < Time.time))
        {
            moved = false;
        }
	}
	
	void OnMouseUpAsButton()
	{

		if(!moved && !unlocking)
        {            
            // Only locked levels react to a tap: the popup animation starts, and unlocking then
            // halts Swipe, goLeft and goRight.
            if(PlayerSave.GetLevelLock(selected))
            {
                popup.GetComponent<Animator>().SetTrigger("POPUP");
				unlocking = true;
			}
		}
	}
	
	bool IsSwipe()
	{
		foreach(bool k in touchMoved)
		{
			if(k)
			{
				return true;
			}
		}
		
		return false;
	}
	
	void Swipe()
	{
        foreach (Touch i in Input.touches)
		{
			if(i.phase == TouchPhase.Began)
			{
				touchMoved[i.fingerId] = false;
			}
			
			if(i.phase == TouchPhase.Moved && !moved && !touchMoved[i.fingerId])
			{
				// A finger moving right by more than 5 px shows the previous level and one moving
				// left shows the next; the finger is marked even when the end of the list stops
				// the move.
				if(i.deltaPosition.x > 5f)
				{
					touchMoved[i.fingerId] = true;

					if(CanGoRight)
					{
						moved = true;
						timer = Time.time + 0.3f;
						GoRight();					
					}
				}
				else if(i.deltaPosition.x < -5f)
				{
					touchMoved[i.fingerId] = true;
					
					if(CanGoLeft)
					{
						moved = true;
					    timer = Time.time + 0.3f;
						GoLeft();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Left here means toward higher indexes; with 10 levels it is allowed up to selected 8.
	/// </summary>
	bool CanGoLeft
	{
		get
		{
			return selected < levelAmount - 1;
		}
	}
	
	bool CanGoRight
	{
		get
		{
			return selected > 0;
		}
	}
	
	
	void GoLeft()
	{
		AudioManager._PlaySound("MenuButton");
	
		// The object out of view on the left jumps to the right edge and stays there, becoming
		// slot 4 after the rotation.
		Screens[0].transform.position = outRight;
		Screens[0].GetComponent<LevelSelection>().SetTarget(Screens[0].transform.position, Screens[0].transform.localScale);
		
		if(selected != 0)
		{
			Screens[1].GetComponent<LevelSelection>().SetTarget(outLeft, outLeftScale);
		}
		
		Screens[2].GetComponent<LevelSelection>().SetTarget(left, leftScale);
		Screens[3].GetComponent<LevelSelection>().SetTarget(mid, midScale);
		
		// Slot 4 slides in showing level selected+2, except on a move onto the last level, when no
		// level lies beyond it; with 10 levels and selected 8 it stays out of view.
		if(selected != (levelAmount - 2))
		{
			Screens[4].GetComponent<LevelSelection>().SetTarget(right, rightScale);
			Screens[4].GetComponent<SpriteRenderer>().sprite = Levels[selected + 2].LevelIcon;
			Screens[4].transform.GetChild(0).gameObject.SetActive(PlayerSave.GetLevelLock(selected + 2));
		}
		
		GameObject temp = Screens[4];
		
		// Rotates the list left by one, so objects o0..o4 become o1, o2, o3, o4, o0.
		for(int i = 0; i < Screens.Count; i++)
		{
			if(i == 0)
			{
				Screens[Screens.Count - 1] = Screens[i];
			}
			else if(i == Screens.Count - 1)
			{
				Screens[i - 1] = temp;
			}
			else
			{
				Screens[i - 1] = Screens[i];
			}
		}
		
		selected++;

        StaticVariables.level = selected;
		
		costTxt.color = txtRed;
		
		if(selected == 0)
		{
			highscoreButton.SetActive(false);
		}
		else
		{
			highscoreButton.SetActive(true);
		}
		
		costTxt.text = "- " + Levels[selected].Cost.ToString();	
	}
	
	void GoRight()
	{
		AudioManager._PlaySound("MenuButton");
	
		// Mirrors GoLeft: the object out of view on the right jumps to the left edge and targets
		// its own new position, and slot 0 slides in with level selected-2 unless the move lands
		// on level 0.
		Screens[4].transform.position = outLeft;
		Screens[4].GetComponent<LevelSelection>().SetTarget(Screens[Screens.Count - 1].transform.position, Screens[Screens.Count - 1].transform.localScale);
		
		if(selected != 1)
		{
			Screens[0].GetComponent<LevelSelection>().SetTarget(left, leftScale);
			Screens[0].GetComponent<SpriteRenderer>().sprite = Levels[selected - 2].LevelIcon;
			Screens[0].transform.GetChild(0).gameObject.SetActive(PlayerSave.GetLevelLock(selected - 2));
		}
		
		Screens[1].GetComponent<LevelSelection>().SetTarget(mid, midScale);
		Screens[2].GetComponent<LevelSelection>().SetTarget(right, rightScale);
		Screens[3].GetComponent<LevelSelection>().SetTarget(outRight, outRightScale);
		
		GameObject temp = Screens[0];
		
		// Rotates the list right by one, so o0..o4 become o4, o0, o1, o2, o3.
		for(int i = 0; i < Screens.Count; i++)
		{
			if(i == Screens.Count - 1)
			{
				Screens[0] = temp;
			}
			else
			{
				GameObject temp2 = Screens[i + 1];
				Screens[i + 1] = temp;
				temp = temp2;
			}
		}
		
		selected--;

        if (selected == 0)
		{
			highscoreButton.SetActive(false);
			
		}
		else
		{
			highscoreButton.SetActive(true);
		}

        StaticVariables.level = selected;
		
		costTxt.color = txtRed;
		costTxt.text = "- " + Levels[selected].Cost.ToString();
	}
	
	public void goLeft()
	{
		if(CanGoLeft && !unlocking && !IsSwipe())
		{
			GoLeft();
		}
	}
	
	public void goRight()
	{
		if(CanGoRight && !unlocking && !IsSwipe())
		{
			GoRight();
		}
	}
	
	public void loadLevel()
	{

		// Locked levels are not loaded; otherwise the loading screen is shown and unused assets
		// are freed before the scene named in NewLevelInfo loads.
		if(!PlayerSave.GetLevelLock(selected))
		{
			loadingScreen.SetActive(true);

			StaticVariables.currentLevelIndex = selected;

			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			Application.LoadLevel(Levels[selected].LevelName);
		}
	}
}
