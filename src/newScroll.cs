/*
 * Runs a horizontally scrolling level picker whose items are measured against the world origin on
 * x. Update first applies touch drags through Swipe. When no finger is down, or a tap step is
 * pending, it eases the strip so the item chosen by GetClosestToPoint slides toward x = 0, then
 * rescales every item by its distance. GetClosestToPoint also updates selected, the highscore
 * button, the static and saved last level, and consumes any step queued by Swipe, TapSelect or
 * SetTarget. Item names are parsed as level indices, and loadLevel either loads the selected level
 * or shows a one-time cost popup if it is locked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class newScroll : MonoBehaviour
{
    /// <summary>
    /// Reused every drag frame to build the strip's new position.
    /// </summary>
    Vector3 movePos = Vector3.zero;
    /// <summary>
    /// Stays at the origin, so every distance below reduces to an item's absolute x.
    /// </summary>
    private Vector3 selectionPoint;
    public int selected;
    private List<GameObject> selectionObjects;

    /// <summary>
    /// Swipe sets this to "Left" or "Right", and GetClosestToPoint consumes it; while it is not
    /// "None", a "Select" tap is ignored.
    /// </summary>
    private string SwipeDir = "None";
    
    private bool autoMove = false;
    private Vector3 speed;

    private Vector3 defaultSize;
    private Vector3 biggerSize;

    private float startPos;
    private float currentPosition;
    private float deltaPositon;
    private float lastPositon;

    private bool dragStartPosSaved = false;
    private Vector3 dragPos;
    
    private GameObject loadingScreen;
    private GameObject highScore;

	public List<GameObject> Levels;
    
	public List<GameObject> Sparkles;

    public TextMesh costTxt;

    private Color txtRed;
    private Color txtGreen;

    public bool unlocking;

    public Animator popup;

    /// <summary>
    /// Smallest per-frame horizontal touch delta, in pixels, that counts as a swipe; it is set from
    /// the screen height in Start.
    /// </summary>
    private float THRESHOLD;

    /// <summary>
    /// Queues a jump to a given item, and GetClosestToPoint steers toward it until that item
    /// becomes selected.
    /// </summary>
    public void SetTarget(GameObject go)
    {
        tapSelect = true;
        tapTargetObject = go;
    }

    private bool tapSelect = false;
    private int tapTarget;
    private GameObject tapTargetObject;
    /// <summary>
    /// "Left" queues a step to the previous index and "Right" to the next; GetClosestToPoint
    /// resolves the neighbour object later.
    /// </summary>
    public void TapSelect(string dir)
    {
        switch(dir)
        {
            case "Left":
                tapSelect = true;
                tapTargetObject = null;
                tapTarget = -1;
                break;
            case "Right":
                tapSelect = true;
                tapTargetObject = null;
                tapTarget = 1;
                break;
            case "Select":
			if(SwipeDir == "None")
			{
                loadLevel();
			}
                break;
            default: break;
        }
    }
                
    /// <summary>
    /// GameObject.Find only returns active objects, so both are looked up here, before Start hides
    /// the loading screen.
    /// </summary>
    void Awake()
    {
        highScore = GameObject.Find("Highscores");
        loadingScreen = GameObject.Find("Loading");
    }
    // Use this for initialization

    void Start ()
    {
        // Integer division: heights below 480 give 4, 480 to 959 give 3, 960 to 1439 give 2, taller
        // ones 1.
        THRESHOLD = Mathf.Max(1, 4 - Screen.height/480);
        tapSelect = false;
        StaticVariables.princessShown = false;

        // If StaticVariables.level is -1, the saved last level index is used instead.
        if(StaticVariables.level == -1)
        {
            selected = PlayerSave.GetLastLevelIndex();
        }
        else 
        {
            selected = StaticVariables.level;
        }
        loadingScreen.SetActive(false);

        unlocking = false;

        txtRed = new Color(0.8f, 0.1f, 0f);
        txtGreen = new Color(0.25f, 0.50f, 0f);

        selectionPoint = new Vector3(0,0,0);

        selectionObjects = new List<GameObject>(this.transform.childCount);

        // Every found transform not named new, Lock or Unlock Level Sparkle becomes a selectable
        // item; each Lock is shown or hidden by the lock state of the level parsed from its
        // parent's name.
        foreach(Transform child in this.GetComponentsInChildren<Transform>())
        {
            if(child.gameObject.name != "new" && child.gameObject.name !="Lock" && child.gameObject.name != "Unlock Level Sparkle")
            {
                selectionObjects.Add(child.gameObject);
            }
			if(child.gameObject.name == "Lock")
			{
                child.gameObject.SetActive(PlayerSave.GetLevelLock(Int32.Parse(child.parent.name)));
			}
        }

        // The first item's scale is used as the resting size for all items; the focused size is
        // 1.5 times it.
        defaultSize = selectionObjects[0].transform.localScale;
        biggerSize = new Vector3(defaultSize.x * 1.5f,defaultSize.y* 1.5f,defaultSize.z* 1.5f);

        autoMove = true;

        dragStartPosSaved = false;

        GameObject temp = GameObject.Find(selected.ToString());
        
        // Shifts the strip left in 0.01 steps within this one frame until the selected item is at
        // or left of x = 0; an item starting at x = 2.5 takes 250 steps.
        while(temp.transform.position.x > selectionPoint.x)
        {
            transform.position = new Vector3(transform.position.x - 0.01f, transform.position.y, transform.position.z);
        }
        // Level 0 or a locked level keeps the highscore button greyed out and disabled.
        if(GetClosestToPoint().name == "0" || PlayerSave.GetLevelLock(selected))
        {
            highScore.GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,1.0f);
            highScore.GetComponent<CircleCollider2D>().enabled = false;
        }
        UpdateSparkles();
    }

    /// <summary>
    /// Levels and Sparkles are paired by index, and a sparkle shows when that level's cost is at
    /// most the current coin count.
    /// </summary>
    public void UpdateSparkles()
    {
        for (int i = 0; i < Levels.Count; i++)
        {
            if(Levels[i].GetComponent<NewLevelInfo>().Cost <= PlayerSave.GetCoinAmount())
            {
                Sparkles[i].SetActive(true);
            } else {
                Sparkles[i].SetActive(false);
            }
        }
    }

    void Swipe()
    {
        // Any touch stops the easing unless a tap selection is in progress.
        if(Input.touchCount > 0 && tapSelect == false) 
            autoMove = false;
        else
            autoMove = true;
        
        foreach (Touch touch in Input.touches)
        {
            // Only finger 0's moves drag the strip, with pixels divided by 35 to get world units:
            // a 70 px delta moves the strip 2 units.
            if (touch.fingerId == 0 && touch.phase == TouchPhase.Moved) 
            {
                movePos.Set(this.transform.position.x + touch.deltaPosition.x/35, this.transform.position.y, this.transform.position.z);
                this.transform.position = movePos;
                // A drag to the right marks "Left", which becomes a step to the previous index.
                if(touch.deltaPosition.x > THRESHOLD)
                {
                    SwipeDir = "Left";
                }
                else if(touch.deltaPosition.x < -THRESHOLD)
                {
                    SwipeDir = "Right";
                }
            }
        }
    }

    /// <summary>
    /// An unlocked level shows the loading screen, stores the index, frees unused assets and loads
    /// the scene named in that level's NewLevelInfo.
    /// </summary>
    public void loadLevel()
    {
        if(!PlayerSave.GetLevelLock(selected))
        {
            loadingScreen.SetActive(true);
            StaticVariables.currentLevelIndex = selected;
            PlayerSave.SetLastLevel(selected);
            costTxt.color = txtRed;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            Application.LoadLevel(Levels[selected].GetComponent<NewLevelInfo>().LevelName);
        }
        else if (!unlocking)
        {
            // For a locked level the cost turns green if affordable and red if not, and unlocking
            // stops the popup from being triggered again.
            if(Levels[selected].GetComponent<NewLevelInfo>().Cost > PlayerSave.GetCoinAmount())
            {
                costTxt.color = txtRed;
            }
            else 
            {
                costTxt.color = txtGreen;
            }
            costTxt.text = Levels[selected].GetComponent<NewLevelInfo>().Cost.ToString();
            popup.SetTrigger("POPUP");
            unlocking = true;
            
        }
    }

    // Update is called once per frame
    void Update ()
    {
        Swipe();

        if(autoMove)
        {
            // Speed is 4 times the signed distance to the point, so with the target at x = 1.5 the
            // strip moves at -6 units per second and slows as it closes in.
            speed = (Vector3.right) * GetSpeed( GetXDistanceToPoint(GetClosestToPoint()) );
            this.transform.Translate(speed*Time.deltaTime);
        }
            updateSizes();
    }

    float GetSpeed( float distance )
    {
        return 10*(distance*0.4f);
    }

    float GetXDistanceToPoint( GameObject obj )
    {
        // With the point at the origin this is |x|, negated when the item is right of the point,
        // so the sign points toward x = 0: x = 2 gives -2 and x = -2 gives 2.
        float distance = Mathf.Abs(Mathf.Abs(obj.transform.position.x) - Mathf.Abs(selectionPoint.x));

        if(obj.transform.position.x > selectionPoint.x)
            return distance *= -1;

        return distance;
    }

    /// <summary>
    /// Picks the item with the smallest |x|, keeping the earlier item on ties. A change of nearest
    /// item updates selected, the highscore button and the static and saved level; otherwise a
    /// pending swipe becomes a TapSelect step. With tapSelect on, the returned object is the step
    /// or SetTarget target instead of the nearest one.
    /// </summary>
    GameObject GetClosestToPoint()
    {
        GameObject closest = null;
        foreach(GameObject go in selectionObjects)
        {
            if( closest == null )
            {
                closest = go;
            }
            else if( Mathf.Abs(Mathf.Abs(go.transform.position.x) - Mathf.Abs(selectionPoint.x)) < Mathf.Abs(Mathf.Abs(closest.transform.position.x) - Mathf.Abs(selectionPoint.x)))
            {
                closest = go;
            }
        }
        if(selected != Int32.Parse(closest.name))
        {
            SwipeDir = "None";
            selected = Int32.Parse(closest.name);
            if(selected == 0 || PlayerSave.GetLevelLock(selected))
            {
            highScore.GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,1.0f);
            highScore.GetComponent<CircleCollider2D>().enabled = false;
            }
            else 
            {
            highScore.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1.0f);
            highScore.GetComponent<CircleCollider2D>().enabled = true;
            }
            StaticVariables.level = selected;
            PlayerSave.SetLastLevel(selected);
            PlayerSave.Save();
        }else if(SwipeDir != "None"){
            TapSelect(SwipeDir);
            SwipeDir = "None";
        }
        
        if(tapSelect)
        {
            if(tapTargetObject == null)
            {
                int num = Int32.Parse(closest.name);
                // A step past either end of the list is dropped, and the nearest item is returned
                // unchanged.
                if(num + tapTarget >= 0 && num + tapTarget < selectionObjects.Count)
                {
                    // Caching the neighbour means later frames steer to it directly, without
                    // recomputing from the moving nearest item.
                    tapTargetObject = GameObject.Find((num + tapTarget).ToString());
                    closest = tapTargetObject;
                }
            }
            else
            {
                closest = tapTargetObject;
            }
        }
        
        // The queued target is cleared once it has become the selected item.
        if(tapSelect && selected == Int32.Parse(closest.name))
        {
            tapSelect = false;
            tapTargetObject = null;
        }

        return closest;
    }

    /// <summary>
    /// Scale is biggerSize × (1 − 0.2 × distance), clamped between the default and the bigger size.
    /// For a default of 1, a distance of 0.5 gives 1.35, and a distance of 2 gives 0.9, which
    /// becomes 1. A distance of 100 or more, or a product of exactly zero, gives the default.
    /// </summary>
    Vector3 GetNewSize( GameObject go )
    {
        float distance = Mathf.Abs(GetXDistanceToPoint(go));
        Vector3 newSize = Vector3.zero;
        if(distance < 100)
        {
            newSize = biggerSize*(1 - (distance*0.2f));
        }
        if(newSize != Vector3.zero && newSize.x < defaultSize.x)
        {
            return defaultSize;
        }
        else if(newSize != Vector3.zero && newSize.x > biggerSize.x)
        {
            return biggerSize;
        }
        else if(newSize == Vector3.zero)
        {
            return defaultSize;
        }
        return newSize;
    }

    void updateSizes()
    {
        foreach(GameObject s in selectionObjects)
        {
            s.transform.localScale = GetNewSize(s);
        }
    }
}
