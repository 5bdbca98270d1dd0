/*
 * A tutorial box obstacle that either breaks on a lance contact or costs the player a heart on a
 * player trigger contact. Start records its local position and collects its children into coins.
 * OnDisable restores the position, collider and die flag so the box is ready if it is reactivated.
 * SetEnemyStartPosition moves the point that this reset returns to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class tutorialBox : MonoBehaviour {

	private Vector3 StartPos;
	public float height;
	public Vector3 speed;
	private bool die;
    private PolygonCollider2D polcollider;
    private BoxCollider2D boxcollider;
    private List<GameObject> coins;
    private tutorialHealth playerhealth;
    private tutorial game;
    private Vector2 coinForce;
	
	void Awake()
	{
        playerhealth = GameObject.Find("Player").GetComponent<tutorialHealth>();
        boxcollider = GetComponent<BoxCollider2D>();
        game = GameObject.FindWithTag("GameManager").GetComponent<tutorial>();
	}
	
	void Start () 
	{
        coins = new List<GameObject>();
        this.coinForce = new Vector2();
        StartPos = this.transform.localPosition;
        // Each direct child is treated as a coin in ThrowCoins.
        for(int i = 0; i< this.transform.childCount; i++)
        {
            coins.Add(this.transform.GetChild(i).gameObject);
        }
	}
    
    void OnDisable()
    {
        this.transform.localPosition = this.StartPos;
        boxcollider.enabled = true;
        die = false;
    }
    
    public void SetEnemyStartPosition()
    {
        this.StartPos = this.transform.localPosition;
    }
    
    void ThrowCoins( )
    {
        for(int i = 0, z = coins.Count; i < z; i++)
        {
            // Each coin gets its own random force of -10 to 9 per axis, because coinForce is
            // zeroed after every coin.
            coinForce.x += UnityEngine.Random.Range(-10,10);
            coinForce.y += UnityEngine.Random.Range(-10,10);
            this.coins[i].SetActive(true);
            this.coins[i].rigidbody2D.AddForce(coinForce);
            this.coinForce = Vector2.zero;
            
        }
    }
    
    void OnTriggerEnter2D(Collider2D coll)
    {
        // Setting the object inactive fires OnDisable, which clears die for the next pass.
        if(coll.tag == "Lance")
        {
			AudioManager._PlaySound("BoxHit");
			EffectManager._PlayParticleEffect("BoxHit", this.renderer.bounds.center, null);
            die = true;
            this.gameObject.SetActive(false);
        }
        // Not an else: this still runs after a lance hit, but the contact is the lance, so the
        // player is not hurt.
        if(!die && coll.isTrigger && coll.tag == "Player")
        {
            // Disabling the collider and setting die ensure one contact costs only one heart.
            boxcollider.enabled = false;
            die = true;
            playerhealth.ReduceHealth();
        }
    }
}
