using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Obstacle that vanishes when hit by the lance and hurts the player once on contact.
/// </summary>
public class Box : MonoBehaviour {
	private Vector3 StartPos;
	public float height;
	public Vector3 speed;
	private bool die;
	private EnemyCoins enemyCoins;
	private PolygonCollider2D  polcollider;
	private BoxCollider2D boxcollider;
	private SimpleTranslate simpletranslate;
	private List <GameObject> coins;
	private Health playerhealth;
	private Game game;
	private Vector2 coinForce;
	void Awake () {
		enemyCoins = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<EnemyCoins>();
		playerhealth = GameObject.Find ("Player").GetComponent<Health> ();
		boxcollider = GetComponent<BoxCollider2D> ();
		
		game = GameObject.FindWithTag ("GameManager").GetComponent<Game> ();
	}
	// Use this for initialization
	void Start () {
		coins = new List<GameObject>();
		coinForce = new Vector2();
		// Start runs once per instance; later placements must call SetEnemyStartPosition.
		StartPos = transform.localPosition;
		for (int i=0; i < transform.childCount; i++)
		{
			coins.Add (transform.GetChild(i).gameObject);
		}
	}
	
	/// <summary>
	/// Also runs when the lance deactivates the box, so it resets at once rather than only on
	/// return to the pool.
	/// </summary>
	void OnDisable() 
	{		
		//monobehaviour is disabled, not instance destroyed
		//so these variables keep their value between pools
		transform.localPosition = StartPos;
		boxcollider.enabled = true;
		die = false;
	}
	
	public void SetEnemyStartPosition()
	{
		StartPos = transform.localPosition;
	}
	
	void ThrowCoins()
	{
		foreach(GameObject coin in coins)
		{
			// Make objects fly through different directions when hit
			coinForce.x += Random.Range(-10, 10);
			coinForce.y += Random.Range(-10, 10);
			// activate the coins so they'll take off 
			coin.SetActive(true);
			// since they've been deactivated and activated, they would have lost the AddForce component
			// this is why we need to re-add it in order to give the objects an impulse
			coin.rigidbody2D.AddForce(coinForce);
			coinForce = Vector2.zero;
		}
	}
	
	void OnTriggerEnter2D (Collider2D coll) {
		if (coll.tag == "Lance")
		{
			AudioManager._PlaySound("BoxHit");
			EffectManager._PlayParticleEffect("BoxHit", renderer.bounds.center, null);
			// Deactivating runs OnDisable straight away, which clears die for the next pass.
			die = true;
			gameObject.SetActive(false);
			game.HitPause();
		}
		// This is a separate if, not an else, so one contact can reach both branches if its tag
		// allows.
		if (!die && coll.isTrigger && coll.tag == "Player")
		{
			game.HitPause();
			boxcollider.enabled = false;
			die = true;
			playerhealth.ReduceHealth();
		}
	}
}
