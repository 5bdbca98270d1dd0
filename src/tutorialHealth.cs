/*
 * Tracks the player's tutorial health, starting at one heart with at most two. ReduceHealth always
 * plays the hit sound, then either removes a heart and blinks the sprites, or stops the game at
 * one heart. CakeHit restores the second heart, and every change refreshes the Hearts display.
 */
using UnityEngine;
using System.Collections;

public class tutorialHealth : MonoBehaviour {

	
	private int health;
	public Hearts hearts;
    private tutorial game;
    private SpriteRenderer SR;
    public SpriteRenderer Lance,Hand,Horse,Dude;
	// Use this for initialization
	void Awake () 
	{
		game = GameObject.Find("GameManager").GetComponent<tutorial>();
        SR = GetComponent<SpriteRenderer>();
	}
	void Start () {
		health = 1;
		hearts.SetHearts(health);
	}
	
	public void ReduceHealth()
	{
			AudioManager._PlaySound("CharacterHit");
		if(health >= 2)
		{
			health--;
			hearts.SetHearts(health);
            blink();
		}
		else 
		{
            game.StopGame();
		}
	}
	void IncreaseHealth()
	{
		
		if(health == 1)
        {
			health++;
        	hearts.SetHearts(health);
        }
	}
	void blink()
	{
    	StartCoroutine("Blink");
	}
	IEnumerator Blink()
	{
		// Six toggles 0.2 s apart blink for 1.2 s, and the even count leaves every renderer as it
		// started.
		for(int i =0; i< 6; i++)
		{
			SR.enabled = !SR.enabled;
            this.Hand.enabled = !this.Hand.enabled;
            this.Lance.enabled = !this.Lance.enabled;
            this.Horse.enabled = !this.Horse.enabled;
            this.Dude.enabled = !this.Dude.enabled;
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
