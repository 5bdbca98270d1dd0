/*
 * Holds the tutorial run's shared state that other objects read: the scrolling speed (set negative
 * in Start), the travel score, pause state and dash state. While unpaused, Update drives speed
 * toward maxSpeed and adds one travel point per second. Dash briefly adds double the current speed
 * and sets Dashing, and two chained coroutines undo the boost and clear the flag. Pause and
 * UnPause freeze and restore the player's rigidbody and the tutorial icons that TutorialEvent
 * assigns before pausing.
 */
using UnityEngine;
using System.Collections;

public class tutorial : MonoBehaviour {

	public float speed = 3f;
	public float maxSpeed = -10f;
	public float speedIncrease = 0.025f;
	public bool IncreaseSpeed;
	private menuCoins travelscore,coins;
	public GameObject endscreen;
	private TextMesh endscore;
	public Animator princessAnimator;

    private float tempSpeed;
	private PlayerSaveData data;

	private float timer;
    private Rigidbody2D playerRigid2d;

    public bool IsPaused;

    public bool Dashing;
	private float dashTempSpeed;

    private Animator mainCameraAnim;
    
    public GameObject Icon;
    public GameObject Icon2;
    public GameObject Icon3;
    
    public float IconDisableWait;
	
	void Awake () {
		travelscore = GameObject.FindWithTag("TravelScore").GetComponent<menuCoins>();
		coins = GameObject.FindWithTag("CoinScore").GetComponent<menuCoins>();
        playerRigid2d = GameObject.Find("Player").GetComponent<Rigidbody2D>();
        mainCameraAnim = GameObject.FindWithTag("MainCamera").GetComponent<Animator>();
		}
	
	void Start () {
        endscreen.SetActive(false);
		timer = Time.time + 1f;
		travelscore.SetCoinAmount(0);
        tempSpeed = speed;
		// The inspector value is kept in tempSpeed, and the run starts at -8.
		speed = -8f;
		IncreaseSpeed = true;
        IsPaused = false;
    }
	
	void Update () {
        if(!IsPaused)
        {
			if(IncreaseSpeed)
			{
				// Speed drops by speedIncrease per second until it reaches maxSpeed; from -8 at
				// 0.025 per second, reaching -10 takes 80 s.
				if(speed > maxSpeed)
					speed -= (speedIncrease)*Time.deltaTime;
				if(timer < Time.time)
				{
					timer = Time.time + 1f;
					travelscore.AddScore(1);
				}
			}
        }
	}
	
	public void Dash()
	{
        this.Dashing = true;
        // At speed -8, dashTempSpeed is -16 and speed becomes -24.
        this.dashTempSpeed = this.speed * 2;
		mainCameraAnim.SetTrigger("Dash");
        speed += dashTempSpeed;
		StartCoroutine("dash", dashTempSpeed);
	}
	
	IEnumerator dash(float speedIncrease)
	{
		yield return new WaitForSeconds(0.25f);
		// Continuing the example, -24 ≤ -16 holds, so speed returns to -8; Dashing is cleared 0.5
		// s later, 0.75 s after the dash began.
		if(speed <= speedIncrease)
			speed -= speedIncrease;
		StartCoroutine("DashInterval",0.5f);
	}
    
    IEnumerator DashInterval(float time)
    {
        yield return new WaitForSeconds(time);
        this.Dashing = false;
    }
	IEnumerator IconDisable(float timer, GameObject tex)
	{
		yield return new WaitForSeconds(timer);
		tex.SetActive(false);
	}
	public void StopGame()
	{
		speed = 0;
		IncreaseSpeed = false;
		endscreen.SetActive(true);
	}
	
	private void SaveScore( int levelNumber, int score)
	{
		PlayerSave.AddHighscore( levelNumber, score);
	}
	
	private void SaveCoins( int coins)
	{
		PlayerSave.AddCoins(coins);
	}

    public void Pause()
    {
        this.IsPaused = true;
        this.Icon.SetActive(true);
        this.Icon2.SetActive(true);
        // Zero gravity and zero velocity hold the player in place while paused.
        this.playerRigid2d.gravityScale = 0.0f;
        this.playerRigid2d.velocity = Vector2.zero;
    }

    public void UnPause()
    {
        this.Icon2.SetActive(false);
        this.Icon3.SetActive(false);
        // Icon stays visible for IconDisableWait seconds after unpausing.
        StartCoroutine(IconDisable(IconDisableWait, Icon));
        this.IsPaused = false;
        this.playerRigid2d.gravityScale = 1.0f;
    }
    
    void OnApplicationPause(bool state)
    {
        // Only the flag follows the app's pause state; the rigidbody and icons are left as they
        // are.
        IsPaused = state;
    }
}
