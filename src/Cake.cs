/*
 * Pickup that, when a trigger collider tagged Player enters it, plays the eat effect and sound,
 * raises health through Health.CakeHit and hides itself; touching the object named Destroyer only
 * hides it.
 */
using UnityEngine;

public class Cake : MonoBehaviour {

    private Health health;

    void Awake()
    {
        health = GameObject.Find("Player").GetComponent<Health>();
    }
	
	void OnTriggerEnter2D (Collider2D other)
	{
		if(other.isTrigger && other.tag == "Player")
		{
            EffectManager._PlayParticleEffect("EatCake", transform.position, null);
			AudioManager._PlaySound("cake");
            health.CakeHit();
			gameObject.SetActive (false);
		}
		if(other.name == "Destroyer")
		{
			gameObject.SetActive (false);
		}
	}
}
