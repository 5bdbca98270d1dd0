/*
 * Runs a pooled flying enemy that bobs up and down around its start height while the game is
 * unpaused. Awake caches the manager, the player's health and the bird's own collider and
 * animator. Start stores the reset position and the children used as coins. A lance hit triggers
 * the death animation, a particle effect and a launch with gravity turned on, and a player touch
 * costs one health. OnDisable restores position, rotation, collider and physics for reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bird : MonoBehaviour {
	private Vector3 StartPos;
	private bool goingUp;
	public float height;
	public Vector3 speed;
	private bool die;
	private bool appeared;
	private EnemyCoins enemyCoins;
	private Quaternion startRotation;
	private Animator anim;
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
		
		game = GameObject.FindWithTag ("GameManager").GetComponent<Game> ();
	}
	// Use this for initialization
	void Start () {
		coins = new List<GameObject>();
		coinForce = new Vector2();
		StartPos = transform.localPosition;
		for (int i=0; i < transform.childCount; i++)
		{
			coins.Add (transform.GetChild(i).gameObject);
		}
		goingUp = true;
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
	/// It is started by name in OnEnable, which is what lets OnDisable stop it by the same name.
	/// </summary>
	IEnumerator update() 
	{
		for(;;)
		{
			if (!game.IsPaused) 
			{
				PlayAnimation ();
				MoveCurve ();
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
		//monobehaviour is disabled, not instance destroyed
		//so these variables keep their value between pools
		StopCoroutine ("update");
		transform.localPosition = StartPos;
		transform.rotation = startRotation;
		boxcollider.enabled = true;
		anim.SetTrigger ("fly");
		rigidbody2D.gravityScale = 0;
		rigidbody2D.velocity = Vector2.zero;
		die = false;
	}
	
	void OnEnable ()
	{
		StartCoroutine("update");
	}
	
	/// <summary>
	/// Also stores the rotation that OnDisable restores.
	/// </summary>
	public void SetEnemyStartPosition()
	{
		StartPos = transform.localPosition;
		startRotation = transform.rotation;
	}

	
	
	/// <summary>
	/// Translate moves in local space; with StartPos.y of 2 and height 1, the bird rises until y
	/// passes 3, then falls until y drops below 1.
	/// </summary>
	void MoveCurve()
	{
		if (goingUp) 
		{
			transform.Translate (speed*Time.deltaTime);
		}
		if (!goingUp) 
		{
			transform.Translate (-speed*Time.deltaTime);
		}
		
		if (transform.localPosition.y > height + StartPos.y) 
		{
			goingUp = false;
		}
		else if (transform.localPosition.y < -height + StartPos.y) 
		{
			goingUp = true;
		}
	}
	
	void ThrowCoins()
	{
		foreach(GameObject coin in coins)
		{
			coinForce.x += Random.Range(-10, 10);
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
			boxcollider.enabled = false;
			// show sound effect emmiter
			// show particle effect emmiter
			AudioManager._PlaySound("birdappears");
			anim.SetTrigger ("die");
			EffectManager._PlayParticleEffect("BirdDies", renderer.bounds.center, null);
			EnemyCoins.ThrowCoins(this.transform.position, 2);
			rigidbody2D.AddForce(new Vector2(275f + 150f*Mathf.Abs(game.speed/7), 525f));
			// Gravity lets the dead bird fall; OnDisable sets it back to zero.
			rigidbody2D.gravityScale = 1;
			
		}
		else if (!die && coll.isTrigger && coll.tag == "Player")
		{
			game.HitPause();
			playerhealth.ReduceHealth();
			boxcollider.enabled = false;
			die = true;
		}
	}
}
