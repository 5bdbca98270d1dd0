/*
 * Turns taps on this object into NC.TapSelect calls with Left, Right or Select, chosen by dir in
 * the inspector. Hovering forwards to NC.Swipe, and releasing the pointer sets NC.autoMove to
 * true.
 */
using UnityEngine;

public class TapToSelectCustomize : MonoBehaviour {
    public enum direction{
        left,
        right,
        select
    }
    public newCustomize NC;
    public direction dir;

    private void OnMouseUpAsButton() {
        switch (dir) {
        case direction.left:
            NC.TapSelect("Left");
            break;
        case direction.right:
            NC.TapSelect("Right");
            break;
        case direction.select:
            NC.TapSelect("Select");
            break;
        }
    }
    private void OnMouseOver(){
        NC.Swipe();
    }
    private void OnMouseUp(){
        NC.autoMove = true;
    }
}
