using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Combined enemy whose behaviour depends on the bird and pig flags and on the object's name.
/// </summary>
public class Enemy : MonoBehaviour {
	private Vector3 StartPos;
	public bool bird;
	public bool pig;
	private bool goingUp;
	public float height;
	public Vector3 speed;
	private bool die;
	private bool appeared;
	private EnemyCoins enemyCoins;
	private Animator anim;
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
		
		// Coins and start position are collected in Awake here, once per instance.
		coins = new List<GameObject>();
		coinForce = new Vector2();
		StartPos = transform.localPosition;
		for (int i=0; i < transform.childCount; i++)
		{
			coins.Add (transform.GetChild(i).gameObject);
		}
		
		goingUp = true;
		boxcollider = GetComponent<BoxCollider2D> ();
		// Animator, polygon collider and SimpleTranslate are fetched only for pigs or birds; other
		// kinds leave them null.
		if (pig || bird)
		{
			anim = GetComponent<Animator>();
			if(pig)
			{
				polcollider = GetComponent<PolygonCollider2D>();
				simpletranslate = GetComponent<SimpleTranslate>();
			}
		}
		
		game = GameObject.FindWithTag ("GameManager").GetComponent<Game> ();
	}
	
	void PauseAnimation ()
	{
		// Names Rock and Box are skipped because they have no animator; other unflagged names will
		// read a null anim.
		if (game.IsPaused && name != "Rock" && name != "Box" )
		{
			if (anim.enabled) 
			{
				anim.enabled = false;
				if(!bird)
				{
					// Only pigs are put to sleep so their physics freezes during a pause; birds
					// move by Translate.
					rigidbody2D.Sleep ();
				}
			}
		}
	}
	
	void PlayAnimation ()
	{
		if (!game.IsPaused && name != "Box" && name != "Rock") 
		{
			if(!anim.enabled)
			{
				if(!bird)
				{
					rigidbody2D.WakeUp ();
				}
				anim.enabled = true;
			}
		}
	}
	void Update () {
		// Pause is checked before play, so each frame ends in the state that matches
		// game.IsPaused.
		PauseAnimation ();
		PlayAnimation ();
		if (!game.IsPaused) 
		{
			// A dead bird stops its curve so gravity alone moves it.
			if(bird && !die)
			{
				MoveCurve ();
			}
			
			if(!appeared)
			{
				if(pig && renderer.isVisible)
				{
					AudioManager._PlaySound("pigappears");
					appeared = true;
				}
				// Checking appeared again stops both sounds from playing in one frame.
				if(!appeared && bird && renderer.isVisible)
				{
					AudioManager._PlaySound("birdappears");
					appeared = true;
				}
			}
		}
	}
	
	void OnDisable() 
	{		
		//monobehaviour is disabled, not instance destroyed
		//so these variables keep their value between pools
		transform.localPosition = StartPos;
		// Rock keeps its box collider state; all other names are re-enabled.
		if(name != "Rock")
		{
			boxcollider.enabled = true;
		}
		if(pig)
		{
			anim.SetTrigger ("run");
			polcollider.enabled = true; 
			simpletranslate.enabled = true;
			rigidbody2D.gravityScale = 1;
			rigidbody2D.velocity = Vector2.zero;
		}
		if(bird)
		{
			anim.SetTrigger ("fly");
			rigidbody2D.gravityScale = 0;
			rigidbody2D.velocity = Vector2.zero;
		}
		// appeared is reset so a reused pig or bird plays its appearance sound again.
		appeared = false;
		die = false;
	}
	
	public void SetEnemyStartPosition()
	{
		StartPos = transform.localPosition;
	}
	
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
		
		// Turns around past height above or below the start; with height 2 and start y 3 it moves
		// between about 1 and 5.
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
		// Pig and bird are checked first; any other name but Rock is removed by the lance.
		if (pig && coll.tag == "Lance")
		{
			anim.SetTrigger ("die");
			polcollider.enabled = false; 
			boxcollider.enabled = false;
			simpletranslate.enabled = false;
			EnemyCoins.ThrowCoins(this.transform.position, 2);
			// Fixed pushes: the bird is knocked further sideways than the pig, 600 against 400.
			rigidbody2D.AddForce(new Vector2(400f, 525f));
			die=true;
			AudioManager._PlaySound("pigdies");
		}
		else if(bird && coll.tag == "Lance")
		{
			//play death animation
			anim.SetTrigger ("die");
			// show particle effect emmiter
			EffectManager._PlayParticleEffect("BirdDies", renderer.bounds.center, transform.parent);
			//desactivate the collider so nothing collides with it anymore
			boxcollider.enabled = false;
			EnemyCoins.ThrowCoins(this.transform.position, 2);
			rigidbody2D.AddForce(new Vector2(600f, 525f));
			//add falling
			rigidbody2D.gravityScale = 1;
			die = true;
		}
		else if(name != "Rock" && coll.tag == "Lance")
		{
			if(gameObject.name == "Box")
			{
				AudioManager._PlaySound("BoxHit");
				EffectManager._PlayParticleEffect("BoxHit", renderer.bounds.center, null);
			}
			//desactivate the platform so the player can go further
			die = true;
			gameObject.SetActive(false);
		}
		// Null checks are needed because the optional components are absent on some kinds.
		if (coll.isTrigger && coll.tag == "Player" && !die)
		{
			playerhealth.ReduceHealth();
			if(boxcollider != null) boxcollider.enabled = false;
			if(polcollider != null) polcollider.enabled = false; 
			if(rigidbody2D != null) rigidbody2D.gravityScale = 0;
			die = true;
		}
	}
}
