/*
 * Slides the settings lance between its start height and y 0.4 at 10 units per second. ToggleLance
 * picks the direction from the current height, and Update moves the lance until it passes that
 * bound.
 */
using UnityEngine;

public class UiLance : MonoBehaviour {

	private Vector3 startPos;
	private Vector3 targetPos;

	private bool lanceMovingUp;
	private bool lanceMovingDown;

	// Use this for initialization
	void Start () {

		targetPos = new Vector3(transform.position.x, 0.4f);
		startPos = transform.position;
		lanceMovingUp = false;
		lanceMovingDown = false;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(lanceMovingUp){
			MoveLanceUp();
		}else if(lanceMovingDown){
			MoveLanceDown();
		}
	}

	public void ToggleLance(){
		if(transform.position.y < targetPos.y){
			lanceMovingUp = true;
			lanceMovingDown = false;
		}else{
			lanceMovingDown = true;
			lanceMovingUp = false;
		}
	}
	private void MoveLanceUp(){
		// The check uses <=, so movement stops one frame past the target, overshooting 0.4 by up
		// to 10 times that frame's time.
		if(transform.position.y <= targetPos.y){
			transform.Translate(Vector3.up * Time.deltaTime * 10f);
		}else{
			lanceMovingUp = false;
		}
	}

	private void MoveLanceDown(){
		if(transform.position.y > startPos.y){
			transform.Translate(Vector3.down * Time.deltaTime *10f);
		}else{
			lanceMovingDown = false;
		}

	}
}
