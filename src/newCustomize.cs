/*
 * Horizontal carousel for choosing a helmet, horse or lance; the kind is taken from this object's
 * name (ArmorIcon, HorseIcon or LanceIcon). Each child object with a numeric name is an item.
 * Every frame the strip slides so the item nearest the fixed selection point centres on it, and
 * items grow as they near that point. Touch drags or left and right tap requests override this
 * motion. When the centred item changes, GetClosestToPoint updates the unlock button's cost,
 * colour and index, the separate buttonthreehundred, the LanceSelection index and the saved
 * choice. Start must run before Update because it builds the item list, the sizes and the starting
 * offset.
 */
using UnityEngine;
using System.Collections.Generic;
public class newCustomize : MonoBehaviour {
    public GameObject UnlockButton;
    public int ItemCost;
    List<GameObject> selectionObjects;

    public int selected;
    Vector3 movePos = Vector3.zero;
    float timer;

    bool moved = false;

    Vector2 outLeft;
    Vector2 left;
    Vector2 mid;
    Vector2 right;
    Vector2 outRight;

    Vector2 outLeftScale;
    Vector2 leftScale;
    Vector2 midScale;
    Vector2 rightScale;
    Vector2 outRightScale;

    List<bool> touchMoved;

    PlayerSave save;

    public bool autoMove;

    Vector3 speed;

    Vector3 defaultSize;
    Vector3 biggerSize;

    Vector3 selectionPoint;

    TextMesh cornerCost;

    float startPos;

    float currentPosition;

    float deltaPositon;

    float lastPositon;

    bool dragStartPosSaved;

    Vector3 dragPos;

	public LanceSelection LS;
	public customize300 threehundred;
	public GameObject buttonthreehundred;
    string Type;
	Color txtRed;
	Color txtGreen;
    bool tapSelect = false;
    int tapTarget;
    GameObject tapTargetObject;
    public Animator UnlockScreen;
    /// <summary>
    /// Makes GetClosestToPoint return this object as the scroll target until it becomes the
    /// selected item.
    /// </summary>
    public void SetTarget(GameObject go)
    {
         tapSelect = true;
         tapTargetObject = go;
    }
    /// <summary>
    /// Left or Right asks to move one item in that direction. The target object is resolved later
    /// in GetClosestToPoint from the closest item's index plus tapTarget, and any other string is
    /// ignored.
    /// </summary>
    public void TapSelect(string dir)
    {
        switch (dir)
        {
            case ("Left"):
                tapSelect = true;
                tapTargetObject = null;
                tapTarget = -1;
                break;
            case ("Right"):
                tapSelect = true;
                tapTargetObject = null;
                tapTarget = 1;
                break;
            default:
                break;
        }
    }
    // Use this for initialization
    void Awake()
    {
        save = GameObject.FindWithTag("PlayerSave").GetComponent<PlayerSave>();
    }
	void Start () {
		txtRed = new Color(0.8f,0.1f,0.0f);
		txtGreen = new Color(0.25f,0.5f,0.0f);
        autoMove = true;
        tapSelect = false;
        Type = gameObject.transform.name;
        // The argument only sets the initial capacity; the list starts empty.
        selectionObjects = new List<GameObject>(transform.childCount);
        selectionPoint = transform.position;
         
        // GetComponentsInChildren includes this object itself, whose icon name the filter excludes
        // along with Lock objects. Every other descendant becomes an item, and its name is later
        // passed to int.Parse, so it must be numeric.
        foreach (Transform tr in transform.GetComponentsInChildren<Transform>())
        {
            if (tr.gameObject.name != "ArmorIcon" && tr.gameObject.name != "HorseIcon" && tr.gameObject.name != "LanceIcon" && tr.gameObject.name != "Lock")
                selectionObjects.Add(tr.gameObject);

            if (tr.gameObject.name == "Lock")
            {
                switch (transform.name)
                {
                    case ("ArmorIcon"):
                        tr.gameObject.SetActive(PlayerSave.GetHelmetLock(int.Parse(tr.parent.name)));
                        // Each Lock found overwrites the button's cost, so the last one visited
                        // sets it.
                        UnlockButton.GetComponent<UnlockButton>().Cost = transform.FindChild(tr.parent.name).GetComponent<itemCost>().Cost;
                        break;
                    case ("HorseIcon"):
                        tr.gameObject.SetActive(PlayerSave.GetHorseLock(int.Parse(tr.parent.name)));
                        UnlockButton.GetComponent<UnlockButton>().Cost = transform.FindChild(tr.parent.name).GetComponent<itemCost>().Cost;
                        break;
                    case ("LanceIcon"):
                        tr.gameObject.SetActive(PlayerSave.GetLanceLock(int.Parse(tr.parent.name)));
                        UnlockButton.GetComponent<UnlockButton>().Cost = transform.FindChild(tr.parent.name).GetComponent<itemCost>().Cost;
                        break;
                }
            }
        }
        defaultSize = selectionObjects[0].transform.localScale;
        // Example: a default scale of 1 gives a centred scale of 1.5.
        biggerSize = new Vector3(defaultSize.x * 1.5f, defaultSize.y * 1.5f, defaultSize.z * 1.5f);

		buttonthreehundred.SetActive(false);
        switch (transform.name)
        {
            case ("ArmorIcon"):
                selected = PlayerSave.GetCurrentHelmet();
                UnlockButton.SetActive(PlayerSave.GetHelmetLock(selected));

				// Index 5 (6 for lances) uses the separate buttonthreehundred instead of the
				// normal unlock button, shown while the item is locked.
				if(selected == 5){
					buttonthreehundred.SetActive(PlayerSave.GetHelmetLock(selected));
					UnlockButton.SetActive(false);
				}

                break;
            case ("HorseIcon"):
                selected = PlayerSave.GetCurrentHorse();
                UnlockButton.SetActive(PlayerSave.GetHorseLock(selected));
				if(selected == 5){
					buttonthreehundred.SetActive(PlayerSave.GetHorseLock(selected));
					UnlockButton.SetActive(false);
				}
                break;
            case ("LanceIcon"):
                selected = PlayerSave.GetCurrentLance();
                UnlockButton.SetActive(PlayerSave.GetLanceLock(selected));
				if(selected == 6){
					buttonthreehundred.SetActive(PlayerSave.GetLanceLock(selected));
					UnlockButton.SetActive(false);
				}
                break;
        }
        GameObject starting = transform.FindChild(selected.ToString()).gameObject;
        // Steps the strip by 0.01 until the starting item crosses the selection point from either
        // side, leaving it within about 0.01 of the point. Example: an item 0.5 to the right takes
        // about 50 steps.
        while (starting.transform.position.x > selectionPoint.x)
        {
            transform.position = new Vector3(transform.position.x - 0.01f, transform.position.y, transform.position.z);
        }

        while (starting.transform.position.x < selectionPoint.x)
        {
            transform.position = new Vector3(transform.position.x + 0.01f, transform.position.y, transform.position.z);
        }

        // Called for its side effects on the button and LanceSelection state. selected already
        // matches the current item, so nothing changes unless a different item is closer.
        GetClosestToPoint();
        UnlockButton.GetComponent<UnlockButton>().SelectedIndex = selected;
    }

    // Update is called once per frame
    void Update()
    {
        if (autoMove || tapSelect)
        {
            // Speed is proportional to the signed distance, so motion eases out near the point.
            // Example: an item 0.5 to the right gives distance -0.5 and speed -2 units per second.
            speed = (Vector3.right) * GetSpeed(GetXDistanceToPoint(GetClosestToPoint()));
            transform.Translate(speed * Time.deltaTime);
        }
        updateSizes();

        // Only while the unlock button is shown does this re-check the lock state, so a purchase
        // hides the button and saves the newly unlocked item.
        switch (Type)
        {
            case ("ArmorIcon"):
                if (UnlockButton.activeSelf)
                {
                    UnlockButton.SetActive(PlayerSave.GetHelmetLock(selected));
					
					if(selected == 5){
					buttonthreehundred.SetActive(PlayerSave.GetHelmetLock(selected));
					UnlockButton.SetActive(false);
					}

                    if (PlayerSave.GetUnlockedHelmet(selected)) {
                        SaveCustomization(selected);
                    }
                }
                break;
            case ("HorseIcon"):
                if (UnlockButton.activeSelf)
                {
                    UnlockButton.SetActive(PlayerSave.GetHorseLock(selected));
					
					if(selected == 5){
					buttonthreehundred.SetActive(PlayerSave.GetHorseLock(selected));
					UnlockButton.SetActive(false);
					}

                    if (PlayerSave.GetUnlockedHorse(selected)) {
                        SaveCustomization(selected);
                    }
                }
                break;
            case ("LanceIcon"):
                if (UnlockButton.activeSelf)
                {
                    UnlockButton.SetActive(PlayerSave.GetLanceLock(selected));
					
					if(selected == 6){
					buttonthreehundred.SetActive(PlayerSave.GetLanceLock(selected));
					UnlockButton.SetActive(false);
					}
                    if (PlayerSave.GetUnlockedLance(selected)) {
                        SaveCustomization(selected);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Runs every frame the pointer stays over this collider, so drags are applied only while over
    /// the strip.
    /// </summary>
    void OnMouseOver() {
        Swipe();
    }

    /// <summary>
    /// Releasing hands control back to the snapping motion in Update and clears the drag flag.
    /// </summary>
    void OnMouseUp () {
        autoMove = true;
        dragStartPosSaved = false;
    }

    void OnMouseExit()
    {
        autoMove = true;
    }

    void SaveCustomization(int index) {
        switch (gameObject.name) {
            case ("ArmorIcon"):
                PlayerSave.SetHelmet(index);
                break;
            case ("HorseIcon"):
                PlayerSave.SetHorse(index);
                break;
            case ("LanceIcon"):
                PlayerSave.SetLance(index);
                break;
        }
        PlayerSave.Save();
    }

    float GetSpeed(float distance)
    {//Speed of scroll left to right
        // Works out to 4 times the distance: a distance of 1 scrolls at 4 units per second.
        return 10 * (distance * 0.4f);
    }

    float GetXDistanceToPoint(GameObject obj)
    {
        // The sign is positive when the object is left of the point, so the resulting speed moves
        // the strip toward it.
        float distance = Mathf.Abs(obj.transform.position.x - selectionPoint.x);

        if (obj.transform.position.x > selectionPoint.x)
            return distance = distance * -1;
        return distance;
    }

    GameObject GetClosestToPoint()
    {
        GameObject target = null;
        // Ties keep the earlier item in list order.
        foreach (GameObject go in selectionObjects)
        {
            if (target == null)
                target = go;
            else
            {
                if (Mathf.Abs(go.transform.position.x - selectionPoint.x) < Mathf.Abs(target.transform.position.x - selectionPoint.x))
                    target = go;
            }
        }
        if (selected != int.Parse(target.name)) {
            bool doSave = false;
            UnlockButton UB = UnlockButton.GetComponent<UnlockButton>();
            int UpcomingSelect = int.Parse(target.name);
			// Both unlock buttons and the tip objects are reset before deciding which to show for
			// the new item.
			buttonthreehundred.SetActive(false);
            UnlockScreen.SetTrigger("POPDOWN");
			threehundred._Clear();
            switch (transform.name)
            {
                case ("ArmorIcon"):
                        doSave = PlayerSave.GetUnlockedHelmet(UpcomingSelect);
                        UnlockButton.SetActive(PlayerSave.GetHelmetLock(UpcomingSelect));
						
				if(UpcomingSelect == 5){
					buttonthreehundred.SetActive(PlayerSave.GetHelmetLock(UpcomingSelect));
					UnlockButton.SetActive(false);
				}

                        // The cost turns red only when it exceeds the coin total, so an exactly
                        // affordable item shows green.
                        if (transform.FindChild(target.name).GetComponent<itemCost>().Cost > PlayerSave.GetCoinAmount())
                        {
                            UB.cost.color = txtRed;
						} else {
							UB.cost.color = txtGreen;
						}
                        UB.Cost = transform.FindChild(target.name).GetComponent<itemCost>().Cost;
						LS.helmetIndex = UpcomingSelect;
                        UB.SelectedIndex = UpcomingSelect;
					
                    break;
                case ("HorseIcon"):
                        doSave = PlayerSave.GetUnlockedHorse(UpcomingSelect);
                        UnlockButton.SetActive(PlayerSave.GetHorseLock(UpcomingSelect));
						
								if(UpcomingSelect == 5){
									buttonthreehundred.SetActive(PlayerSave.GetHorseLock(UpcomingSelect));
									UnlockButton.SetActive(false);
								}


                        if (transform.FindChild(target.name).GetComponent<itemCost>().Cost > PlayerSave.GetCoinAmount())
                        {
                            UB.cost.color = txtRed;
						} else {
							UB.cost.color = txtGreen;
						}
                        UB.Cost = transform.FindChild(target.name).GetComponent<itemCost>().Cost;
						LS.horseIndex = UpcomingSelect;
                        UB.SelectedIndex = UpcomingSelect;
						
                       
                    break;
                case ("LanceIcon"):
                        doSave = PlayerSave.GetUnlockedLance(UpcomingSelect);
                        UnlockButton.SetActive(PlayerSave.GetLanceLock(UpcomingSelect));
						
				if(UpcomingSelect == 6){
					buttonthreehundred.SetActive(PlayerSave.GetLanceLock(UpcomingSelect));
					UnlockButton.SetActive(false);
				}
                        if (transform.FindChild(target.name).GetComponent<itemCost>().Cost > PlayerSave.GetCoinAmount())
                        {
                            UB.cost.color = txtRed;
						} else {
							UB.cost.color = txtGreen;
						}
                        UB.Cost = transform.FindChild(target.name).GetComponent<itemCost>().Cost;
						LS.lanceIndex = UpcomingSelect;
                        UB.SelectedIndex = UpcomingSelect;
					
                    break;
            }
            if (doSave) {
                selected = UpcomingSelect;
                SaveCustomization(selected);
            }
            selected = UpcomingSelect;
        }
        // A pending tap is resolved once from the closest item's index. Example: from index 0,
        // Left gives -1, which fails the range check, so target stays the closest item and the tap
        // clears below because it is already selected.
        if (tapSelect)
        {
            if (tapTargetObject == null)
            {
                int i = int.Parse(target.name);
                // The range check assumes items are numbered 0 to Count-1.
                if ( i+ tapTarget >= 0 && i + tapTarget < selectionObjects.Count)
                {
                    tapTargetObject = transform.FindChild((i + tapTarget).ToString()).gameObject;
                    target = tapTargetObject;
                }
            }
            else { 
                target = tapTargetObject;
            }
        }
        // The tap ends once the target item has become the selected one.
        if (tapSelect && selected == int.Parse(target.name))
        {
            tapSelect = false;
            tapTargetObject = null;
        }
        return target;
    }

    /// <summary>
    /// Scale is biggerSize times (1 - 0.35 × distance). Example: distance 0 gives 1.5 times
    /// default, distance 1 gives 0.975 times, and beyond about 2.86 it turns negative and is
    /// clamped to zero. A distance of 100 or more leaves newSize at zero, so defaultSize is
    /// returned.
    /// </summary>
    Vector3 GetNewSize(GameObject go)
    {
        float distance = Mathf.Abs(GetXDistanceToPoint(go));

        Vector3 newSize = Vector3.zero;
        if (distance < 100)
        {
            newSize = biggerSize * (1 - (distance * 0.35f));
        }
        else
        {
            if (newSize != Vector3.zero && newSize.x < defaultSize.x)
                return defaultSize;

            if (newSize != Vector3.zero && newSize.x > biggerSize.x)
                return biggerSize;
        }

        if (newSize == Vector3.zero)
            return defaultSize;

        if (newSize.x < 0)
            newSize = Vector3.zero;

        return newSize;
    }

    void updateSizes()
    {
        foreach (GameObject go in selectionObjects)
        {
            go.transform.localScale = GetNewSize(go);
        }
    }

    /// <summary>
    /// Any touch stops the snapping motion unless a tap selection is in progress. Only finger 0's
    /// movement drags the strip, at one unit per 35 pixels, so a 70-pixel drag moves it 2 units.
    /// </summary>
    public void Swipe()
    {
        if (Input.touchCount > 0 && !tapSelect)
            autoMove = false;
        else
            autoMove = true;

        if(Input.touchCount > 0 && !autoMove)
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.fingerId == 0 && touch.phase == TouchPhase.Moved)
                {
                    movePos.Set(transform.position.x + touch.deltaPosition.x / 35, transform.position.y, transform.position.z);
                    transform.position = movePos;
                }
            }
        }
    }
}
