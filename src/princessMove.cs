/*
 * Moves the object left in world space, at the tutorial speed times speedFactor, once it first
 * becomes visible. Update starts StartMoving, which waits 0.8 s, begins ThrowCake and then lets
 * Move run every frame. ThrowCake shows TIP, fires the throw animation a second later and hides
 * TIP two seconds after that.
 */
using UnityEngine;
using System.Collections;

public class princessMove : MonoBehaviour {


	public float speedFactor = 1f;
	private Vector2 moveAmount;
	private tutorial game;
	private Animator anim;
	public float FramesPerSecond = 60f;

	private bool gogo;
	public GameObject TIP;
	private bool triggered;

	void Awake () {
		game = GameObject.FindWithTag("GameManager").GetComponent<tutorial>();
		anim = GetComponent<Animator>();
	}

	void Start()
	{
		// The tutorial speed is read only here, so later speed changes do not affect this
		// movement.
		moveAmount = new Vector2(-game.speed*speedFactor,0);
		anim.SetTrigger("Run");
	}

	void Update () 
	{
		// triggered makes sure the delayed start runs only once, even while gogo is still false.
		if(!triggered && !gogo && this.renderer.isVisible)
		{
			triggered = true;
			StartCoroutine("StartMoving");
		}
		if(gogo)
		{
			Move();
		}
	}

	void Move()
	{
		this.gameObject.transform.Translate(moveAmount*Time.deltaTime,Space.World);
	}


	IEnumerator StartMoving()
	{
        yield return new WaitForSeconds(0.8f);
		StartCoroutine("ThrowCake");
        gogo = true;
	}
	IEnumerator ThrowCake()
	{
		TIP.SetActive(true);
		yield return new WaitForSeconds(1);
		anim.SetTrigger("TutorialThrowCake");
		yield return new WaitForSeconds(2);
		TIP.SetActive(false);
	}
}
