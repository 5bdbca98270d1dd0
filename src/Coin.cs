/*
 * Pickup that, when a trigger collider tagged Player enters it, adds 10 to the menuCoins score
 * found by the CoinScore tag, plays a sound and an effect at its sprite centre, and hides itself;
 * touching Destroyer only hides it.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	public menuCoins score;

	void Awake()
	{
		score = GameObject.FindWithTag("CoinScore").GetComponent<menuCoins>();
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if(other.isTrigger && other.tag == "Player")
		{
			score.AddScore (10);
			AudioManager._PlaySound ("CoinCollected");
            EffectManager._PlayParticleEffect("CoinCollected", renderer.bounds.center, null);
			gameObject.SetActive (false);
		}
		if(other.name == "Destroyer")
		{
			gameObject.SetActive (false);
		}
	}
}
