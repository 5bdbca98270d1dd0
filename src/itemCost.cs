/*
 * Holds the coin price of one selectable item, read by newCustomize from each item object.
 */
using UnityEngine;

public class itemCost : MonoBehaviour {

    public int Cost;

}
