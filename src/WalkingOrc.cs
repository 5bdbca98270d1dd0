/*
 * Controls a pooled orc enemy on a ground block. While enabled, a per-frame coroutine pauses its
 * animator along with the game and plays a spawn sound the first time it becomes visible. A lance
 * hit kills it and launches it along with two coins from the shared EnemyCoins pool. Touching the
 * player costs the player health instead. Disabling resets position, rotation, colliders and
 * physics so the pool can reuse it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class WalkingOrc : MonoBehaviour
{
    private Vector3 StartPos;
    public Vector3 speed;
    private bool die, appeared;

    private EnemyCoins enemyCoins;
    private Animator anim;
    private PolygonCollider2D polcollider;
    private BoxCollider2D boxcollider;
    private SimpleTranslate simpletranslate;
    private List<GameObject> coins;
    private Health playerhealth;
    private Game game;
    private Vector2 coinForce;
    private Quaternion startRotation;

    private void Awake()
    {
        enemyCoins = GameObject.FindGameObjectWithTag("GameManager").GetComponent<EnemyCoins>();
        playerhealth = GameObject.Find("Player").GetComponent<Health>();
        boxcollider = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        polcollider = GetComponent<PolygonCollider2D>();
        simpletranslate = GetComponent<SimpleTranslate>();
        game = GameObject.FindWithTag("GameManager").GetComponent<Game>();
    }


    void Start()
    {
        coinForce = new Vector2();
        coins = new List<GameObject>();

        // The start position is also set by SetEnemyStartPosition, which GroundSpawner broadcasts
        // when it instantiates the block.
        StartPos = transform.localPosition;
        // Every child object is treated as a coin.
        for (int i = 0; i < transform.childCount; i++)
        {
            coins.Add(transform.GetChild(i).gameObject);
        }

    }

    private void PauseAnimation()
    {
        if (anim.enabled)
        {
            anim.enabled = false;
        }
    }

    private void PlayAnimation()
    {
        if (!anim.enabled)
        {
            anim.enabled = true;
        }
    }

    IEnumerator update()
    {
        while (true)
        {
            if (!game.IsPaused)
            {
                PlayAnimation();
                if(!appeared && renderer.isVisible)
                {
                    AudioManager._PlaySound("orcspawn");
                    appeared = true;
                }
            }
            else
            {
                PauseAnimation();
            }
            // A zero wait resumes on a later frame, so this check runs about once per frame.
            yield return new WaitForSeconds(0);
        }
    }

    void OnDisable()
    {
        // Stops the update loop. OnEnable starts a new one, so only one loop runs at a time.
        StopAllCoroutines();
        transform.localPosition = StartPos;
        transform.rotation = startRotation;
        boxcollider.enabled = true;
        anim.SetTrigger("run");
        polcollider.enabled = true;
        simpletranslate.enabled = true;
        rigidbody2D.gravityScale = 1;
        rigidbody2D.velocity = Vector2.zero;
        // Clearing appeared lets the spawn sound play again when the orc is reused.
        appeared = false;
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

    private void ThrowCoins()
    {
        foreach (GameObject coin in coins)
        {
            // Each coin gets its own random push of -10 to 9 on each axis, since the force is
            // zeroed after each use.
            coinForce.x += UnityEngine.Random.Range(-10, 10);
            coinForce.y += UnityEngine.Random.Range(-10, 10);
            coin.SetActive(true);
            coin.rigidbody2D.AddForce(coinForce);
            coinForce = Vector2.zero;
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        //If player lances the orc and orc dies.
        if (coll.tag == "Lance")
        {
            // Setting die keeps the player-contact branch from also firing.
            die = true;
            game.HitPause();
            polcollider.enabled = false;
            boxcollider.enabled = false;
            anim.SetTrigger("die");
            simpletranslate.enabled = false;
            EnemyCoins.ThrowCoins(transform.position, 2);
            // Knock-back grows with game speed: at speed -7 the push is (425, 525).
            rigidbody2D.AddForce(new Vector2(275 + 150 * Mathf.Abs((game.speed / 7)), 525));
            AudioManager._PlaySound("orcdie");
        }
        else if (coll.isTrigger && !die && coll.tag == "Player")	//If triggerer is player and orc hits "instahit hitbox" and orc doesn't die from a lance.
        {
            game.HitPause();
            boxcollider.enabled = false;
            polcollider.enabled = false;
            playerhealth.ReduceHealth();
            die = true;
            // With gravity off, the orc no longer falls after the hit.
            rigidbody2D.gravityScale = 0;
        }
    }
}
