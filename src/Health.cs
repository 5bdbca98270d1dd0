/*
 * Keeps the player's heart count, which starts at 1, or at 2 once StaticVariables.princessShown is
 * set, and never goes above 2. A hit at 2 hearts costs one heart, updates the Hearts display and
 * blinks the heart and rider sprites; a hit at 1 heart stops the game and disables input instead.
 * Cake raises 1 heart back to 2. Awake must find GameManager and heart1 before Start sends the
 * first count to the display.
 */
using UnityEngine;
using System.Collections;

public class Health : MonoBehaviour {

	private int health;
	public Hearts hearts;
    private Game game;
	public SpriteRenderer Lance, Hand, Horse, Dude;

	void Awake()
	{
        game = GameObject.Find("GameManager").GetComponent<Game>();
		hearts = GameObject.Find("heart1").GetComponent<Hearts>();
	}
	
	void Start()
	{
        if (!StaticVariables.princessShown)
        {
            health = 1;
        }
        else
        {
            health = 2;
        }

        hearts.SetHearts(health);
	}
	
	public void ReduceHealth()
	{
        game.shakeScreen();
		AudioManager._PlaySound ("CharacterHit");
		
		// With 2 hearts a hit leaves 1 and the player survives; at 1 the next hit ends the game,
		// so the count never reaches zero.
		if(health >= 2)
		{
			health--;

			hearts.SetHearts(health);
			blinkHeart();
			blink();
		}
		else
		{
            game.StopGame(true);

            game.DisableInput();

		}
	}
	
	private void IncreaseHealth()
	{
		// Only 1 becomes 2, so a cake eaten at 2 hearts changes nothing and plays no effect.
		if(health == 1)
		{
			health++;

			hearts.SetHearts(health);

            EffectManager._PlayParticleEffect("GainHealth", hearts.gameObject.renderer.bounds.center, hearts.transform);
		}
	}
	
	void blinkHeart()
	{
		StartCoroutine("BlinkHeart");
	}
	
	IEnumerator BlinkHeart()
	{
		yield return new WaitForSeconds(0.1f);		
			
		// Six toggles 0.2 s apart take 1.2 s, and an even count leaves heart1 as it was before.
		for(int i = 0; i < 6; i++)
		{
			hearts.heart1.enabled = !hearts.heart1.enabled;
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	void blink()
	{
		StartCoroutine("Blink");
	}

	IEnumerator Blink()
	{
		// The same even toggle count, so all four sprites end as visible as they started.
		for(int i = 0; i < 6; i++)
		{	
			Dude.enabled = !Dude.enabled;
			Horse.enabled = !Horse.enabled;
			Hand.enabled = !Hand.enabled;
			Lance.enabled = !Lance.enabled;
				
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	void EnemyHit()
	{
        ReduceHealth();
	}
	
	public void CakeHit()
	{
		IncreaseHealth();
	}
}
