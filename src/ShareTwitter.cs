/*
 * On click, tweets the TravelScore distance and StaticVariables.level through
 * Share.ShareToTwitter; an object with that tag must exist.
 */
using UnityEngine;

public class ShareTwitter : MonoBehaviour {

	private menuCoins score;

	// Use this for initialization
	void Start () {
	
	
		score = GameObject.FindGameObjectWithTag("TravelScore").GetComponent<menuCoins>();
	}
	
	void OnMouseUpAsButton(){
		Share.ShareToTwitter("I dashed to " + score.score + " meters on level " + StaticVariables.level + " in SirDashing!");
	}
}
