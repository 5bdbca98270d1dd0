/*
 * A pickup that, when the player's trigger collider enters it, plays the eat effect, calls CakeHit
 * on the player's health and hides itself.
 */
using UnityEngine;

public class tutorialCake : MonoBehaviour {
    
    private tutorialHealth health;
    
    void Awake()
    {
        health = GameObject.FindGameObjectWithTag("Player").GetComponent<tutorialHealth>();
    }
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.isTrigger && other.tag == "Player")
        {
			EffectManager._PlayParticleEffect("EatCake",this.transform.position,null);
            health.CakeHit();
            this.gameObject.SetActive(false);
        }
    }
}
