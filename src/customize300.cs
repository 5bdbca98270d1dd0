/*
 * Shows at most one of three tip objects: _ShowTip toggles the named one and hides the other two,
 * and _Clear hides all three. An unrecognized type changes nothing.
 */
using UnityEngine;

public class customize300 : MonoBehaviour {

	public GameObject Helmet;
	public GameObject Horse;
	public GameObject Lance;

	public void _Clear(){
		Helmet.SetActive(false);
		Horse.SetActive(false);
		Lance.SetActive(false);
	}

	public void _ShowTip(string type){
		switch(type){
			case "Horse":
			Horse.SetActive(!Horse.activeSelf);
			Helmet.SetActive(false);
			Lance.SetActive(false);
			break;
			
			case "Lance":
			Lance.SetActive(!Lance.activeSelf);
			Helmet.SetActive(false);
			Horse.SetActive(false);
			break;
			
			case "Helmet":
			Helmet.SetActive(!Helmet.activeSelf);
			Horse.SetActive(false);
			Lance.SetActive(false);
			break;
		}
	}
}
