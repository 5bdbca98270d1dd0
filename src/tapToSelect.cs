/*
 * Forwards a tap to newScroll.TapSelect with Left, Right or Select, chosen by the dir set on this
 * object.
 */
using UnityEngine;

public class tapToSelect : MonoBehaviour {

    public enum direction
    {
		left,
		right,
		select
    }

    public newScroll NS;
    public direction dir;

    void OnMouseUpAsButton()
    {
        switch (dir)
        {
			case direction.left:
				NS.TapSelect("Left");
				break;
			case direction.right:
				NS.TapSelect("Right");
				break;
			case direction.select:
				NS.TapSelect("Select");
				break;
        }
    }

}
