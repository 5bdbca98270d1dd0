/*
 * A tutorial bird enemy that bobs up and down around its start position. OnEnable starts the
 * update coroutine, which moves it each frame and keeps its Animator running, or freezes the
 * Animator while the tutorial is paused. A lance contact plays the death effects and knocks the
 * bird away under gravity. A player trigger contact costs a heart unless the bird is already dead.
 * OnDisable stops the coroutine and resets position, collider, animation, physics and die so the
 * object can be reused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class tutorialBird : MonoBehaviour {

	private Vector3 StartPos;
	private bool goingUp;
	public float height;
	public Vector3 speed;
	private bool die, appeared;
    private EnemyCoins enemyCoins;
    private Animator anim;
    private BoxCollider2D boxcollider;
    private List<GameObject> coins;
    private tutorialHealth playerhealth;
    private tutorial game;
    private Vector2 coinForce;
	
	void Awake()
	{
		enemyCoins = GameObject.FindGameObjectWithTag("GameManager").GetComponent<EnemyCoins>();
        playerhealth = GameObject.Find("Player").GetComponent<tutorialHealth>();
        boxcollider = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        game = GameObject.FindWithTag("GameManager").GetComponent<tutorial>();
	}
	
	void Start () 
	{
        coins = new List<GameObject>();
        this.coinForce = new Vector2();
        StartPos = this.transform.localPosition;
		goingUp = true;
	}
	
	void PauseAnimation()
	{
		if(this.anim.enabled)
		{
        	this.anim.enabled = false;
		}
	}
	
	void PlayAnimation()
	{
		if(!this.anim.enabled)
		{
        	this.anim.enabled = true;
		}
	}
	
	IEnumerator update()
	{
		while(true)
		{
            if(!game.IsPaused)
            {
				PlayAnimation();
                MoveCurve();
            }
            else
            {
                PauseAnimation();
            }
			// A zero wait resumes the loop on a later frame, so it runs about once per frame.
			yield return new WaitForSeconds(0f);
		}
	}
	
    void OnDisable()
    {
        // Stopping by name works because the coroutine was started by name in OnEnable.
        StopCoroutine("update");
        this.transform.localPosition = this.StartPos;
        boxcollider.enabled = true;
        anim.SetTrigger("fly");
        this.rigidbody2D.gravityScale = 0;
        this.rigidbody2D.velocity = Vector2.zero;
        die = false;
    }
    
    void OnEnable()
    {
        StartCoroutine("update");
    }
    
    /// <summary>
    /// Rebases the point that both the bob range and the reset in OnDisable use.
    /// </summary>
    public void SetEnemyStartPosition()
    {
        this.StartPos = this.transform.localPosition;
    }
    
    void ThrowCoins( )
    {
        for(int i = 0, z = coins.Count; i < z; i++)
        {
            // The integer Random.Range gives -10 to 9 per axis, and the force is zeroed after each
            // coin so every coin gets its own random push.
            coinForce.x += UnityEngine.Random.Range(-10,10);
            coinForce.y += UnityEngine.Random.Range(-10,10);
            this.coins[i].SetActive(true);
            this.coins[i].rigidbody2D.AddForce(coinForce);
            this.coinForce = Vector2.zero;
            
        }
    }
    
    void OnTriggerEnter2D(Collider2D coll)
    {
        // The lance case is checked whatever die is, and it disables the collider so no later
        // player hit counts.
        if(coll.tag == "Lance")
        {
            die = true;
            boxcollider.enabled = false;
            AudioManager._PlaySound("birdappears");
            anim.SetTrigger("die");
            EffectManager._PlayParticleEffect("BirdDies", this.renderer.bounds.center, this.transform.parent);
            this.rigidbody2D.AddForce(new Vector2(600,525));
            this.rigidbody2D.gravityScale = 1;
        }
        else if(!die && coll.isTrigger && coll.tag == "Player")
        {
            playerhealth.ReduceHealth();
            boxcollider.enabled = false;
            die = true;
        }
    }
	
	void MoveCurve()
	{
		if(goingUp)
        {
            this.transform.Translate(speed* Time.deltaTime);
        }
        if(!goingUp)
        {
            this.transform.Translate(-speed* Time.deltaTime);
        }
        
        // The direction flips once y passes StartPos.y ± height; with height 1 and a start y of 0,
        // the bird rises until y > 1 and falls until y < -1.
        if(this.transform.localPosition.y > height + StartPos.y)
        {
            goingUp = false;
        }
        else if(this.transform.localPosition.y < -height + StartPos.y)
        {
            goingUp = true;
        }
	}
}
