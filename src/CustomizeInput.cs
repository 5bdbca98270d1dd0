/*
 * Drives a five-slot swipe carousel for picking a customization item. Awake records the positions
 * and scales of the five Screens as the slots outLeft, left, mid, right and outRight, then lays
 * out the first icons. Each swipe moves every screen toward its next slot through ItemSelection
 * and rotates the Screens list so that index order matches slot order again. It then changes
 * selected and stores it through PlayerSave. A 0.3 second cooldown and one swipe per finger keep a
 * single drag from moving several steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomizeInput : MonoBehaviour {
    public List<GameObject> Screens;
    public List<NewLevelInfo> Levels;
    public int selected = 0;
    public int levelAmount = 10;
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
    private List<bool> touchMoved;
    private PlayerSave save;
    
    private void Awake() {
        save = GameObject.FindWithTag("PlayerSave").GetComponent<PlayerSave>();
        
        // One flag per finger id, covering ids 0 to 9; a set flag means that touch has already
        // swiped.
        touchMoved = new List<bool>(10);
        
        for (int i = 0; i < touchMoved.Capacity; i++) {
            touchMoved.Add(false);
        }

        // levelAmount always ends up as the Levels count, whatever the inspector held.
        levelAmount = Levels.Count;
        selected = 0;

        {
            // The slots come from where the five screens sit in the scene, taken in list order.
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
        }

        // Move everything to starting points
        {
            // Screens[0] keeps its own place at outLeft. With selected at 0 there is nothing on
            // the left, so Screens[1] is hidden at outLeft as well.
            Screens[1].transform.position = outLeft;
            Screens[1].transform.localScale = outLeftScale;
            Screens[2].transform.position = mid;
            Screens[3].transform.position = right;
            Screens[4].transform.position = outRight;
            Screens[4].transform.localScale = outRightScale;

            // Mid, right and outRight show levels 0, 1 and 2, so Levels needs at least three
            // entries.
            for (int i = 0; i < 3; i++) {
                Screens[i + 2].GetComponent<SpriteRenderer>().sprite = Levels[i].LevelIcon;
            }
        }

    }
    
    private void Update() {
        // Releases the swipe lock once the 0.3 second window set by the last swipe has passed.
        if (moved && timer < Time.time) {
            moved = false;
        }
    }
    
    /// <summary>
    /// Touches are read only while the pointer is over this object's collider.
    /// </summary>
    private void OnMouseOver() {
        Swipe();
    }
    
    private void Swipe() {
        foreach (Touch touch in Input.touches) {
            // Deltas beyond 5 pixels count. A finger moving right steps back and one moving left
            // steps forward. The finger's flag is set even when the end of the list blocks the
            // move, and it clears when that touch ends.
            if (touch.phase == TouchPhase.Moved && !moved && !touchMoved[touch.fingerId]) {
                if (touch.deltaPosition.x > 5) { // prevent accidental swipes
                    touchMoved[touch.fingerId] = true;
                    if (CanGoRight) {
                        moved = true;
                        timer = Time.time + 0.3f;
                        GoRight();
                    }
                } else if (touch.deltaPosition.x < -5) {
                    touchMoved[touch.fingerId] = true;
                    if (CanGoLeft) {
                        moved = true;
                        timer = Time.time + 0.3f;
                        GoLeft();
                    }
                }
            } else if (touch.phase == TouchPhase.Ended) {
                touchMoved[touch.fingerId] = false;
            }
        }
    }
    
    /// <summary>
    /// Left swipes advance, so there must be an item after selected; with 10 levels the last index
    /// is 9.
    /// </summary>
    private bool CanGoLeft {
        get {
            return selected < levelAmount - 1;
        }
    }
    
    private bool CanGoRight {
        get {
            return selected > 0;
        }
    }
    
    /// <summary>
    /// Advances by one. The screen at outLeft jumps to outRight and stays there, the others shift
    /// one slot left, and the new right screen shows Levels[selected + 2], the item after the new
    /// selection. At selected 0 the left screen is already hidden. At levelAmount - 2 no item
    /// follows, so the outRight screen stays hidden.
    /// </summary>
    private void GoLeft() {
        Screens[0].transform.position = outRight;
        Screens[0].transform.localScale = outRightScale;
        Screens[0].GetComponent<ItemSelection>().SetTarget(Screens[0].transform.position, Screens[0].transform.localScale);
        if (selected != 0) {
            Screens[1].GetComponent<ItemSelection>().SetTarget(outLeft, outLeftScale);
        }
        Screens[2].GetComponent<ItemSelection>().SetTarget(left, leftScale);
        Screens[3].GetComponent<ItemSelection>().SetTarget(mid, midScale);
        if (selected != levelAmount - 2) {
            Screens[4].GetComponent<ItemSelection>().SetTarget(right, rightScale);
            Screens[4].GetComponent<SpriteRenderer>().sprite = Levels[selected + 2].LevelIcon;
        }
        GameObject first = Screens[4];
        // Rotates the list left by one, giving [1, 2, 3, 4, 0] in old indices; because Screens[4]
        // is read above, the list must hold exactly five screens.
        for (int i = 0; i < Screens.Count; i++) {
            if (i == 0) {
                Screens[Screens.Count -1] = Screens[i];
            } else if (i == Screens.Count - 1) {
                Screens[i - 1] = first;
            } else {
                Screens[i - 1] = Screens[i];
            }
        }
        selected += 1;
        
        SaveCustomization(selected);
    }
    
    /// <summary>
    /// Steps back by one. The screen at outRight jumps to outLeft and stays there, the others shift
    /// one slot right, and the screen entering the left slot shows Levels[selected - 2]. When
    /// selected is 1 the new selection is 0, so nothing enters the left slot.
    /// </summary>
    private void GoRight() {
        Screens[4].transform.position = outLeft;
        Screens[4].transform.localScale = outLeftScale;
        Screens[4].GetComponent<ItemSelection>().SetTarget(Screens[Screens.Count - 1].transform.position, Screens[Screens.Count - 1].transform.localScale);
        if (selected != 1) { 
            Screens[0].GetComponent<ItemSelection>().SetTarget(left, leftScale);
            Screens[0].GetComponent<SpriteRenderer>().sprite = Levels[selected - 2].LevelIcon;
        }
        Screens[1].GetComponent<ItemSelection>().SetTarget(mid, midScale);
        Screens[2].GetComponent<ItemSelection>().SetTarget(right, rightScale);
        Screens[3].GetComponent<ItemSelection>().SetTarget(outRight, outRightScale);
        GameObject first = Screens[0];
        // Rotates the list right by one, giving [4, 0, 1, 2, 3] in old indices, by carrying each
        // element forward in first.
        for (int i = 0; i < Screens.Count; i++) {
            if (i == (Screens.Count - 1)) {
                Screens[0] = first;
            } else {
                GameObject temp = Screens[i + 1];
                Screens[i + 1] = first;
                first = temp;
            }
        }
        selected -= 1;
        
        SaveCustomization(selected);
    }
    
    /// <summary>
    /// The object's name picks which PlayerSave slot gets the index; any other name only saves.
    /// </summary>
    private void SaveCustomization(int index) { //when switching characters
        switch (gameObject.name) {
        case "ArmorIcon":
            PlayerSave.SetHelmet(index);
            break;
        case "HorseIcon":
            PlayerSave.SetHorse(index);
            break;
        case "LanceIcon":
            PlayerSave.SetLance(index);
            break;
        }
        PlayerSave.Save();
    }
}
