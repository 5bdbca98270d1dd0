/*
 * Drives an enemy that bobs up and down about its start position while the game is unpaused. It
 * reacts to two kinds of trigger contact: a Lance hit knocks it away under gravity with a death
 * animation, particle effect and thrown coins, while touching the player costs the player health.
 * Awake caches components from the GameManager and Player objects, and OnEnable starts the update
 * coroutine. OnDisable stops that coroutine and restores position, rotation, collider, animation
 * and physics, so the object can be enabled again from its start state. startRotation is only set
 * by SetEnemyStartPosition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ArmorBird : MonoBehaviour {
        
       Vector3 StartPos;
       bool goingUp;
       public float height;
       public Vector3 speed;
	   bool die = false;
       bool appeared = false;
       EnemyCoins enemyCoins;

        Animator anim;
        BoxCollider2D boxcollider;
        SimpleTranslate simpletranslate;

    List<GameObject> coins; 

    Health playerhealth;
    Game game;

    Vector2 coinForce;

    Quaternion startRotation;

    void Awake()
    {
        enemyCoins = GameObject.FindGameObjectWithTag("GameManager").GetComponent<EnemyCoins>();
        playerhealth = GameObject.Find("Player").GetComponent<Health>();
        boxcollider = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        game = GameObject.FindWithTag("GameManager").GetComponent<Game>();

    }

	void Start () 
    {
        // Every direct child is treated as a coin object.
        coins = new List<GameObject>();
        coinForce = new Vector2();
		StartPos = transform.localPosition;

        for (int i = 0; i < transform.childCount; i++)
        {
            coins.Add(transform.GetChild(i).gameObject);
        }
        goingUp = true;
    }

    void PauseAnimation()
    {
        if (anim.enabled)
        {
            anim.enabled = false;
        }
        
    }
    void PlayAnimation()
    {
        if (!anim.enabled)
        {
            anim.enabled = true;
        }

    }

	IEnumerator update()
    {
        for(;;)
        {
            if (!game.IsPaused)
            {
                PlayAnimation();
                MoveCurve();
            }
            else
            {
                PauseAnimation();
            }
            // A zero wait still suspends the coroutine, so the loop resumes on a later frame
            // rather than spinning.
            yield return new WaitForSeconds(0);
        }
    }

    void OnDisable()
    {
        // Stopping by string only affects coroutines started by the same string, which matches the
        // StartCoroutine call in OnEnable.
        StopCoroutine("update");
        transform.localPosition = StartPos;
        transform.rotation = startRotation;
        boxcollider.enabled = true;
        anim.SetTrigger("fly");
        
        rigidbody2D.gravityScale = 0;
        rigidbody2D.velocity = Vector2.zero;
        die = false;
    }
    void OnEnable()
    {
        StartCoroutine("update");
    }
    public void SetEnemyStartPosition()
    {
        StartPos = transform.localPosition;
        startRotation = transform.rotation;

    }

	/// <summary>
	/// Moves along speed until localPosition.y passes StartPos.y plus height, then reverses until
	/// it falls below StartPos.y minus height. Example: StartPos.y 2 and height 1 turn it around
	/// just above 3 and just below 1.
	/// </summary>
	void MoveCurve() {
		if(goingUp)
        {
            transform.Translate(speed * Time.deltaTime);
		}
		if(!goingUp)
        {
            transform.Translate(-speed * Time.deltaTime);
		}
		if(transform.localPosition.y > height+StartPos.y)
        {
			goingUp = false;
		}else if(transform.localPosition.y < -height+StartPos.y)
        {
			goingUp = true;
		}
	}

    void ThrowCoins()
    {
        // Each coin gets its own random force with integer components from -10 to 9. coinForce is
        // reset after each coin so the forces do not accumulate.
        foreach (GameObject go in coins)
        {
            coinForce.x += Random.Range(-10, 10);
            coinForce.y += Random.Range(-10, 10);
            go.SetActive(true);
            go.rigidbody2D.AddForce(coinForce);
            coinForce = Vector2.zero;
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // die is set so that the later Player branch cannot also hurt the player once the bird has
        // been hit.
        if (coll.tag == "Lance")
        {
            die = true;
            game.HitPause();
            boxcollider.enabled = false;
            AudioManager._PlaySound("birdappears");
            anim.SetTrigger("die");
            EffectManager._PlayParticleEffect("BirdDies", renderer.bounds.center);
            EnemyCoins.ThrowCoins(transform.position, 2);
            // The sideways knock grows with the game's speed. Example: speed 7 gives 275 + 150 =
            // 425 on x, with a fixed 525 on y.
            rigidbody2D.AddForce(new Vector2(275 + (150*Mathf.Abs(game.speed/7)), 525));
            rigidbody2D.gravityScale = 1f;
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
