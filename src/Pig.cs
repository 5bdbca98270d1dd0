/*
 * Runs a pooled running enemy whose child objects act as its coins. Awake caches the manager, the
 * player's health and the enemy's own components, and Start stores the reset position and gathers
 * the children. While the enemy is enabled, a coroutine follows the game's pause state and plays
 * an appearance sound once per use. A lance hit kills and launches the enemy, a player touch costs
 * one health, and OnDisable puts everything back for the next use from the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pig : MonoBehaviour {
	private Vector3 StartPos;
	public Vector3 speed;
	private bool die;
	private bool appeared;
	private EnemyCoins enemyCoins;
	private Animator anim;
	private PolygonCollider2D polcollider;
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
		
		anim = GetComponent<Animator>();
		polcollider = GetComponent<PolygonCollider2D>();
		simpletranslate = GetComponent<SimpleTranslate>();
		
		game = GameObject.FindWithTag ("GameManager").GetComponent<Game> ();
	}
	// Use this for initialization
	void Start () {
		coinForce = new Vector2();
		coins = new List<GameObject>();
		StartPos = transform.localPosition;
		for (int i=0; i < transform.childCount; i++)
		{
			coins.Add (transform.GetChild(i).gameObject);
		}
	}
	
	void PauseAnimation ()
	{
		if(anim.enabled) 
		{
			anim.enabled = false;
		}
	}
	
	void PlayAnimation ()
	{
		if(!anim.enabled)
		{
			anim.enabled = true;
		}
	}
	/// <summary>
	/// OnEnable starts this by name and OnDisable stops it; each pass waits for a later frame.
	/// </summary>
	IEnumerator update() 
	{
		for(;;)
		{
			if (!game.IsPaused) 
			{
				PlayAnimation ();
				if(!appeared && renderer.isVisible) 
				{
					AudioManager._PlaySound("pigappears");
					appeared = true;
				}
			} 
			else 
			{
				PauseAnimation ();
			}
			yield return new WaitForSeconds(0f);
		}
	}
	
	void OnDisable() 
	{	
		StopAllCoroutines();
		//monobehaviour is disabled, not instance destroyed
		//so these variables keep their value between pools
		transform.localPosition = StartPos;
		boxcollider.enabled = true;
		anim.SetTrigger ("run");
		polcollider.enabled = true; 
		simpletranslate.enabled = true;
		rigidbody2D.gravityScale = 1;
		rigidbody2D.velocity = Vector2.zero;
		appeared = false;
		die = false;
	}
	
	void OnEnable ()
	{
		StartCoroutine("update");
	}
	
	/// <summary>
	/// Re-captures the local position so that OnDisable resets to it instead of the one taken in
	/// Start.
	/// </summary>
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
			// Integer Random.Range excludes the upper bound, so each axis gets -10 to 9; the
			// vector is zeroed after every coin.
			coinForce.y += Random.Range(-10, 10);
			coin.SetActive(true);
			coin.rigidbody2D.AddForce(coinForce);
			coinForce = Vector2.zero;
		}
	}
	
	void OnTriggerEnter2D (Collider2D coll) {
		if (coll.tag == "Lance")
		{
			die = true;
			game.HitPause();
			polcollider.enabled = false;
			boxcollider.enabled = false;
			anim.SetTrigger ("die");
			simpletranslate.enabled = false;
			EnemyCoins.ThrowCoins(this.transform.position, 2);
			// Launch grows with game speed: at a speed of 14 the push is 275 + 150 * 2 = 575
			// sideways and 525 up.
			rigidbody2D.AddForce(new Vector2(275f + 150f*Mathf.Abs(game.speed/7), 525f));
			AudioManager._PlaySound("pigdies");
		}
		else if (coll.isTrigger && !die && coll.tag == "Player")
		{
			game.HitPause();
			boxcollider.enabled = false;
			polcollider.enabled = false;
			playerhealth.ReduceHealth();
			die = true;
			rigidbody2D.gravityScale = 0;
		}
	}
}
