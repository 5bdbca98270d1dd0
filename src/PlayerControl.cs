/*
 * Turns touch gestures into player actions: an upward swipe jumps, a downward swipe drops through
 * the platform below, and a tap that never swiped thrusts the lance. Collision between the
 * PlayerPhysics and Ground layers is switched by vertical velocity, so the rider passes up through
 * platforms and lands on the way down, while falling holds collision off during a drop. A
 * coroutine raycasts down to detect landings, which refill two jumps and end the jump animation.
 * PauseAnimation and PlayAnimation freeze and resume every collected animator and the body.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerControl : MonoBehaviour {

	private Vector2[] touchPos = new Vector2[10];
	private bool[] touchJmp = new bool[10];
	private bool[] touchDrop = new bool[10];
	private float[] touchTimer = new float[10];

	public float speed;
	private Vector2 velocity;
	public bool grounded;
	private bool falling;
    private Game game;
	private bool TouchMode;
	public Lance lance;
	public float jumpSpeed;
	public Transform ray;
	private float[] startPos;
	public Vector2 dropSpeed = Vector2.zero;
	private RaycastHit2D hit;
	/// <summary>
	/// Jumps left before the next landing; a landing sets it to 2, which allows one double jump.
	/// </summary>
	private int jumpAmount = 1;
	private bool jump;
	private bool doubleJmp;
	public List<Animator> animators;
	private Animator horseAnimator, dudeAnimator;
	private float animationSpeedTemp;
	public GameObject smoke;
	private float timer;
	private float jumpInterval;
	private float TouchPrecision;
	private bool animationPaused;

	void Awake()
	{
		dudeAnimator = GameObject.Find("dude").GetComponent<Animator>();
		horseAnimator = GameObject.Find("horse").GetComponent<Animator>();
		// A new list replaces any animators set in the Inspector; only this object's, its parent's
		// and its direct children's animators are collected.
		animators = new List<Animator>();
        game = GameObject.FindWithTag("GameManager").GetComponent<Game>();

		animators.Add(GetComponent<Animator>());
		animators.Add(transform.parent.GetComponent<Animator>());
		
		for(int i = 0; i < transform.childCount;i++)
		{
			Animator tmp = transform.GetChild(i).GetComponent<Animator>();
			
			if(tmp != null)
			{
				animators.Add(tmp);			
			}
		}
	}

	// Use this for initialization
	void Start () {

		speed = 5.0f;	
		StartCoroutine(groundCheck());		
		// The swipe threshold shrinks as the screen gets taller, using integer division. For
		// example, 480 px gives 3, 960 px gives 2, and 1440 px or more gives 1.
		TouchPrecision = Mathf.Max(1, 4 - Screen.height / 480);
        TouchMode = true;
		
		InvokeRepeating("SmokeCheck", 1f ,0.2f);
	}

	public void PauseAnimation()
	{
		// Disables every collected animator and puts the body to sleep; animationPaused also stops
		// touch handling in Update and smoke in SmokeCheck.
		foreach(Animator k in animators)
		{
			k.enabled = false;
		}
		
		rigidbody2D.Sleep();		
		animationPaused = true;
	}
	
	public void PlayAnimation()
	{
		animationPaused = false;
		
		foreach(Animator k in animators)
		{
			k.enabled = true;
		}		
		
		rigidbody2D.WakeUp();

		// Ground collision returns 0.1 s after resuming, and EnableGround also clears falling, so
		// a drop cut short by the pause does not stay active.
		Invoke("EnableGround", 0.1f);
	}
	
	// Update is called once per frame
	void Update () {
	
		GroundCheck();
	
        if(!game.IsPaused && !animationPaused)
        {
			Swipe();
		}

	}

	void Move()
	{
		float temp = Input.GetAxis("Horizontal");
		if(temp < 0f) 
		{
			velocity.x = -speed;
		}
		else if(temp > 0f)
		{
			velocity.x = speed;
		}
		
		if(temp == 0f)
		{
			velocity.x = 0f;
		}
		
		velocity.y = rigidbody2D.velocity.y;
		rigidbody2D.velocity = velocity;
	}

    /// <summary>
    /// True while any finger is in an up-swipe, so a second finger cannot jump again until that
    /// finger lifts.
    /// </summary>
    bool jumping()
    {
        foreach(bool i in touchJmp)
        {
            if(i)
            {
                return true;
            }
        }


        return false;
    }

    bool dropping()
    {
        foreach(bool i in touchDrop)
        {
            if(i)
            {
                return true;
            }
        }

        return false;
    }

    void drop()
    {
        hit = Physics2D.Raycast(ray.position, Vector2.up * -1);
        // Drops only when there is ground below, it is close and the player is not rising fast.
        if(hit.collider != null && hit.fraction <= 3f)
        {
            if(rigidbody2D.velocity.y <= 5f)
            {
                if(hit.collider.tag == "Ground" || hit.collider.tag == "SolidGround")
                {
                    // Turning off ground collision lets the body fall through the platform.
                    // falling keeps GroundCheck from turning collision back on until EnableGround
                    // runs 0.2 s plus a tenth of the hit fraction later, for example 0.3 s for a
                    // fraction of 1.
                    DisableGround();
                    falling = true;
                    Invoke("EnableGround", 0.2f + hit.fraction / 10);

					rigidbody2D.AddForce(dropSpeed);
                }
            }
        }
    }

	void Drop()
	{
        if(Input.GetKeyDown(KeyCode.X) || SwipeDown())
        {
            hit = Physics2D.Raycast(ray.position, Vector2.up * -1);
			if(hit.collider != null && hit.fraction <= 3f)
			{
				if(rigidbody2D.velocity.y <= 5f)
				{
                    if(hit.collider.tag == "Ground" || hit.collider.tag == "SolidGround")
					{
						DisableGround();
						falling = true;
						rigidbody2D.AddForce(dropSpeed);
						Invoke("EnableGround", 0.2f + hit.fraction/10);
					}				
				}
			}
		}
	}
	
	bool SwipeDown()
	{
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).deltaPosition.x < 0f)
			{
				return true;
			}
		}
		
		return false;
	}
	
	void Swipe()
	{
		// Each finger gets one action per gesture. A vertical move beyond TouchPrecision pixels
		// jumps or drops once and marks the finger, and lifting a finger that was never marked
		// thrusts the lance. For example, with TouchPrecision 3 a 4 px move up jumps, while moves
		// of 3 px or less keep the gesture a tap.
		foreach(Touch i in Input.touches)
		{
			if(i.phase == TouchPhase.Moved)
			{
				if(i.deltaPosition.y > TouchPrecision)
				{
					if(!jumping())
					{
						Jump();	
					}

					touchJmp[i.fingerId] = true;
				}
				else if(i.deltaPosition.y < -TouchPrecision)
				{
					if(!dropping())
					{
						drop();
					}
					
					touchDrop[i.fingerId] = true;
				}
			}
			else if(i.phase == TouchPhase.Ended)
			{
				if(!touchJmp[i.fingerId] && !touchDrop[i.fingerId])
				{
					lance.StartLancing();
				}
				
				touchJmp[i.fingerId] = false;
				touchDrop[i.fingerId] = false;
			}
				
			touchPos[i.fingerId] = i.deltaPosition;
		}
    }

    public void TutorialJump()
    {
        rigidbody2D.velocity = Vector2.zero;
        rigidbody2D.AddForce(Vector2.up * jumpSpeed);
    }

	void Jump()
	{
        // The condition reduces to jumpAmount > 0, so the body's vertical speed plays no part
        // here.
        if (rigidbody2D.velocity.y == 0f && (jumpAmount > 0) || jumpAmount > 0)
        {
            // Blocks groundCheck for 0.5 s so the takeoff is not counted as a landing that refills
            // jumpAmount.
            timer = Time.time + 0.5f;
            // Zeroing velocity first makes a double jump rise as high as the first, whatever the
            // falling speed.
            rigidbody2D.velocity = Vector2.zero;
            rigidbody2D.AddForce(Vector2.up * jumpSpeed);
            jumpAmount--;
            JumpAnimationStart();
        }
	}

	void GroundCheck()
	{
		// Rising faster than 0.2 turns ground collision off so the body passes up through
		// platforms; once it is not rising and not in a drop, it lands on them. Speeds between 0
		// and 0.2 keep the current setting.
		if(rigidbody2D.velocity.y > 0.2f)
		{
			DisableGround();
		}
		else if(rigidbody2D.velocity.y <= 0f && !falling)
		{
			EnableGround();
		}
	}

	private void DisableGround()
	{
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("PlayerPhysics"), LayerMask.NameToLayer("Ground"), true);
	}

	public void EnableGround()
	{
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("PlayerPhysics"), LayerMask.NameToLayer("Ground"), false);
		falling = false;
	}

	IEnumerator groundCheck()
 	{	
        while(true)
        {
            // Skipped while jumpAmount is already 2 and for 0.5 s after a jump, so jumpEnd fires
            // once per landing and grounded stays true until a jump lowers jumpAmount.
            if(jumpAmount != 2 && (timer < Time.time))
            {
                grounded = false;

                // A landing needs a vertical speed of exactly zero and a zero-fraction hit on a
                // Ground or SolidGround tag or on an object named Box or DarkBox.
                if(rigidbody2D.velocity.y == 0f)
                {
                    hit = Physics2D.Raycast(ray.position, Vector2.up * -1);
                    if(hit.collider != null && hit.fraction <= 0f)
                    {
                        if(hit.collider.tag == "Ground" || hit.collider.tag == "SolidGround" || hit.collider.gameObject.name == "Box" ||
						   hit.collider.gameObject.name == "DarkBox")
                        {
                            jumpAmount = 2;
                            grounded = true;
                            JumpAnimationEnd();
                        }
                    }
                }
            }

            yield return new WaitForSeconds(0);
        }
 	}
	
	void OnDisable()
	{
		grounded = false;
	}

	private void SmokeCheck()
	{
        if(grounded && !game.IsPaused && !animationPaused)
        {
            EffectManager._PlayParticleEffect("smoke", smoke.transform.position, null);
        }
	}
	
	private void JumpAnimationStart()
	{
		dudeAnimator.SetTrigger("jumpStart");
		horseAnimator.SetTrigger("jumpStart");
	}
	
	private void JumpAnimationEnd()
	{
		dudeAnimator.SetTrigger("jumpEnd");
		horseAnimator.SetTrigger("jumpEnd");
	}
}
