/*
 * A fixed hazard costs the player one health on the first trigger touch of each pooled life, then
 * turns its collider off. OnDisable moves it back and re-arms it.
 */
using UnityEngine;

public class LavaRock : MonoBehaviour {
	private Vector3 StartPos;
	public float height;
	public Vector3 speed;
	private PolygonCollider2D polcollider;
	private Health playerhealth;
	private bool die;
	private Game game;
	// Use this for initialization
	void Awake () {
		playerhealth = GameObject.Find ("Player").GetComponent<Health> ();
		polcollider = GetComponent<PolygonCollider2D>();
		
		game = GameObject.FindWithTag ("GameManager").GetComponent<Game> ();
	}
	void Start () {
		StartPos = transform.localPosition;
		die = false;
	}
	
	void OnDisable () {
		transform.localPosition = StartPos;
		polcollider.enabled = true;
		die = false;
	}
	
	/// <summary>
	/// Lets placement code reset the point that OnDisable returns to.
	/// </summary>
	public void SetEnemyStartPosition()
	{
		StartPos = transform.localPosition;
	}
	
	void OnTriggerEnter2D (Collider2D coll) {
		if (!die && coll.isTrigger && coll.tag == "Player")
		{
			game.HitPause();
			polcollider.enabled = false;
			playerhealth.ReduceHealth();
			die = true;
		}
	}
}
