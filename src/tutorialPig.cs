/*
 * Runs one pooled tutorial pig enemy. Awake caches the GameManager's tutorial and EnemyCoins, the
 * player's tutorialHealth and the pig's own colliders, animator and mover, and Start records its
 * start position and its child objects as coins. While enabled, an update coroutine freezes or
 * resumes the animator with the game's pause state and plays an appearance sound once the pig is
 * first visible. A Lance trigger kills the pig and knocks it away, and touching the player's
 * trigger costs the player health once. OnDisable puts position, colliders, physics and flags back
 * so the object can be enabled again fresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class tutorialPig : MonoBehaviour
{
    Vector3 StartPos;
    public Vector3 speed;
    private bool die = false;
    private bool appeared = false;
    private EnemyCoins enemyCoins;	
    private Animator anim;
	private PolygonCollider2D polcollider;
    private BoxCollider2D boxcollider;
    private tutorialTranslate simpletranslate;

    private List<GameObject> coins;
    private Vector2 coinForce;

    private tutorialHealth playerhealth;
	private tutorial game;

    private void Awake()
    {
        enemyCoins = GameObject.FindGameObjectWithTag("GameManager").GetComponent<EnemyCoins>();
        playerhealth = GameObject.Find("Player").GetComponent<tutorialHealth>();
        boxcollider = GetComponent<BoxCollider2D>();
        anim = this.GetComponent<Animator>();
        polcollider = GetComponent<PolygonCollider2D>();
        simpletranslate = GetComponent<tutorialTranslate>();
		game = GameObject.FindWithTag("GameManager").GetComponent<tutorial> ();
    }

    // Use this for initialization
    void Start()
    {
        coinForce = new Vector2();
        coins = new List<GameObject>();
        // OnDisable returns the pig to this point; SetEnemyStartPosition can replace it later.
        StartPos = this.transform.localPosition;
        for (var i = 0; i < this.transform.childCount; i++)
        {
            coins.Add(this.transform.GetChild(i).gameObject);
        }
    }

	private void PauseAnimation()
	{
		if (anim.enabled) {
			anim.enabled = false;
		}
	}
	
	private void PlayAnimation()
	{
		if (!anim.enabled) {
			anim.enabled = true;
		}
	}

	/// <summary>
	/// Started by name from OnEnable, so the string there must match this name; WaitForSeconds(0)
	/// resumes it on a later frame, making this a per-frame loop that StopAllCoroutines ends.
	/// </summary>
	IEnumerator update()
	{
		while (true)
		{
            //Pause
            if (!game.IsPaused)
            {
            	PlayAnimation(); 
		    	if (!appeared && this.renderer.isVisible)
                {
			    	AudioManager._PlaySound("pigappears");
				    appeared = true;
                }
            }
            else 
            {
            	PauseAnimation();
            }
            yield return new WaitForSeconds(0);
		}
	}

    // Pool Object
    void OnDisable()
    {
        StopAllCoroutines();
        this.transform.localPosition = StartPos;
        boxcollider.enabled = true;
        // Sends the animator from the die state back to running for the next use.
        anim.SetTrigger("run");
        polcollider.enabled = true;
        simpletranslate.enabled = true;
        this.rigidbody2D.gravityScale = 1;
        this.rigidbody2D.velocity = Vector2.zero;
        appeared = false;
        die = false;
    }

	void OnEnable()
	{
        StartCoroutine("update");
	}

    public void SetEnemyStartPosition()
    {
        StartPos = this.transform.localPosition;
    }

    void ThrowCoins()
    {
        foreach (GameObject coin in coins)
        {
            // Int overload of Random.Range, so each axis gets -10 to 9; coinForce is zeroed after
            // each coin so forces do not add up across coins.
            coinForce.x += Random.Range(-10, 10);
            coinForce.y += Random.Range(-10, 10);
            coin.SetActive(true);
            coin.rigidbody2D.AddForce(coinForce);
            coinForce = Vector2.zero;
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // A lance hit counts even after the pig has hit the player; turning off both colliders
        // stops further triggers, and the (525, 525) force throws it up and to the right.
        if (coll.tag == "Lance")
        {
            die = true;
            polcollider.enabled = false;
            boxcollider.enabled = false;
            anim.SetTrigger("die");
            simpletranslate.enabled = false;
            this.rigidbody2D.AddForce(new Vector2(525, 525));
            AudioManager._PlaySound("pigdies");
        }
        else if (coll.isTrigger && !die)
        {
            // Only trigger colliders count, and die blocks a second health loss; gravity 0 keeps
            // the pig from falling while its colliders are off.
            if (coll.tag == "Player")
            {
                boxcollider.enabled = false;
                polcollider.enabled = false;
                playerhealth.ReduceHealth();
                die = true;
                this.rigidbody2D.gravityScale = 0;
            }
        }
    }
}
