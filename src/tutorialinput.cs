/*
 * Drives the tutorial rider from touch gestures. Each frame Swipe reads the touches, and only when
 * tutorialMode names the expected gesture does it unpause the game, restart animation, perform the
 * jump, drop or lance, and set the mode back to None. Setting tutorialMode also starts a 0.25
 * second hold during which gestures are ignored. A groundCheck coroutine restores two jumps when a
 * downward raycast lands on ground, while GroundCheck toggles collision between the PlayerPhysics
 * and Ground layers so ground does not block the rider while rising. jumpAmount and timer are
 * shared by the jump paths and groundCheck.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class tutorialinput : MonoBehaviour {
    
	public float speed;	
	private Vector2 velocity;
	public bool grounded = false;
	private bool falling = false;
	
	private tutorial game;

    public enum TutorialMode
    {
        Jump,
        Drop,
        Lance,
        Double,
        None
    }

    private TutorialMode CurrentTutorialMode = TutorialMode.None;
    /// <summary>
    /// Every assignment, even of the same mode, pushes InputHoldTime 0.25 seconds ahead, so a swipe
    /// already under way when a mode appears cannot fire it.
    /// </summary>
    public TutorialMode tutorialMode
    {
        get
        {
            return CurrentTutorialMode;
        }
        set
        {
            CurrentTutorialMode = value;
            InputHoldTime = Time.time + InputHoldTimer;
        }
    }

	public bool LanceAimed = true;
	private bool TouchMode;
	public tutorialLance lance;
	
	public float jumpSpeed;
	public Transform ray;
	private float[] startPos;
	private RaycastHit2D hit;
	
	private bool jump = false;
	private bool doubleJmp = false;
	private int jumpAmount = 1;

	private List<Animator> animators;
	public Animator dudeAnimator;
	public Animator horseAnimator;
	private float animationSpeedTemp;
	
	public GameObject smoke;

    private int tutjump;
    public TutorialEvent tutorialEvent;

    private float InputHoldTimer = 0.25f;
    private float InputHoldTime;

    private void Awake()
    {
        animators = new List<Animator>();
        game = GameObject.FindWithTag("GameManager").GetComponent<tutorial>();
        foreach (Animator anim in this.GetComponentsInChildren(typeof(Animator)))
            animators.Add(anim);
        // transform.parent must exist and carry an Animator, since every list entry is
        // dereferenced in PauseAnimation and PlayAnimation.
        animators.Add(this.transform.parent.GetComponent<Animator>());
    }
    
	// Use this for initialization
	void Start () 
	{
		speed = 5;
        // Integer division sets the minimum vertical swipe delta in pixels: a height of 480 gives
        // 5, 1080 gives 4, 1920 gives 2.
        TouchPrecision = 6 - Screen.height / 480;
		TouchMode = true;
		StartCoroutine(groundCheck());
		InvokeRepeating("SmokeCheck", 1f, 0.2f);
		// Goes through the setter, so gestures are ignored for the first 0.25 seconds after start.
		tutorialMode = TutorialMode.None;
	}
	
	public void PauseAnimation()
	{
		foreach (Animator anim in animators) { anim.enabled = false; }
		// Sleeping the body freezes it along with the animators; PlayAnimation wakes it.
		rigidbody2D.Sleep();
	}
	
	public void PlayAnimation()
	{
		foreach (Animator anim in animators) { anim.enabled = true; }	
		rigidbody2D.WakeUp();
	}
    
	// Update is called once per frame
	void Update () 
	{
        Swipe();
	}
	
	/// <summary>
	/// Keyboard steering: x velocity is plus or minus speed by the sign of the axis and zero when
	/// the axis is exactly 0, while y velocity is kept from physics.
	/// </summary>
	void Move()
	{
		float InputX = Input.GetAxis ("Horizontal");
		
		if (InputX < 0.0f)
		{
			velocity.x = -speed;
		}
		else if (InputX > 0.0f)
		{
			velocity.x = speed;	
		}
    
		GroundCheck();
        if (InputX == 0.0f)
        {
            velocity.x = 0.0f;
        }

        velocity.y = rigidbody2D.velocity.y;
        rigidbody2D.velocity = velocity;
    }
    
    private bool jumping()
    {
        foreach (bool temp in touchJmp)
        {
            if (temp)
                return true;
        }
        return false;
    }
    
    private bool dropping()
    {
    	foreach(bool temp in touchDrop)
		{
			if (temp)
				return true;
		}
		return false;
    }
	
	/// <summary>
	/// Ground collision is off for 0.2 seconds; falling stops GroundCheck from switching it back
	/// early, and EnableGround clears the flag.
	/// </summary>
	void drop()
	{
		DisableGround();
		falling = true;
		Invoke ("EnableGround", 0.2f);
		jumpAmount++;
	}
	
	void Drop()
	{
		if (Input.GetKeyDown(KeyCode.X) || SwipeDown())
		{ 
			DisableGround();
			falling = true;
			Invoke ("EnableGround", 0.2f);
		}
	}
	
	/// <summary>
	/// Returns true whenever the first touch moved left this frame (negative x delta).
	/// </summary>
	bool SwipeDown()
	{
        if (Input.touchCount > 0)
        {
				if (Input.GetTouch(0).deltaPosition.x < 0) return true;
        }
        return false;
	}
    
    /// <summary>
    /// Per-finger state indexed by Touch.fingerId and sized for ten fingers; touchJmp and touchDrop
    /// mark a swipe the finger has already used until it lifts.
    /// </summary>
    private bool[] touchJmp = new bool[10];
    private bool[] touchDrop = new bool[10];
    private Vector2[] touchPos = new Vector2[10];
    private float[] touchTimer = new float[10];
    private float TouchPrecision;

    void Swipe()
    {
        GroundCheck();
        foreach (Touch touch in Input.touches)
        {
	        if (touch.phase == TouchPhase.Moved)
	        {
	            // Compares the size of dy with signed dx, so any leftward move passes: (3, -5) and
	            // (-8, 1) both count, (8, 1) does not.
	            if (Mathf.Abs(touch.deltaPosition.y) > touch.deltaPosition.x)
	            { 
	                switch (tutorialMode)
	                {
	                    case TutorialMode.Jump:
					        // Needs an upward delta above TouchPrecision after the hold; zeroing
					        // velocity first gives every jump the same impulse, and timer keeps
					        // groundCheck from re-grounding for 0.5 seconds.
					        if (touch.deltaPosition.y > TouchPrecision && InputHoldTime < Time.time)
					        {
								game.UnPause();
								PlayAnimation();
					            rigidbody2D.velocity = Vector2.zero;
					            rigidbody2D.AddForce(Vector2.up * jumpSpeed);
					            tutorialMode = TutorialMode.None;
					            touchJmp[touch.fingerId] = true;
					            JumpAnimationStart();
					            timer = Time.time + 0.5f;
                                jumpAmount--;
					        }
	                    break;


                        case TutorialMode.Drop:
					        if (touch.deltaPosition.y < -TouchPrecision && InputHoldTime < Time.time)
					        {
								// Drops only when no finger is already dropping and the vertical
								// speed is exactly zero; the finger is marked either way.
								if (!dropping())
								{
									if (rigidbody2D.velocity.y == 0)
									{ 
										game.UnPause();
										PlayAnimation();
										drop();
                                        jumpAmount++;
										tutorialMode = TutorialMode.None;
									}
								}
					            touchDrop[touch.fingerId] = true;	
					        }
                        break;



                        // Same action as Jump, selected by its own mode.
                        case TutorialMode.Double:
					        if (touch.deltaPosition.y > TouchPrecision && InputHoldTime < Time.time)
					        {
								game.UnPause();
								PlayAnimation();
					            rigidbody2D.velocity = Vector2.zero;
					            rigidbody2D.AddForce(Vector2.up * jumpSpeed);
					            tutorialMode = TutorialMode.None;
					            touchJmp[touch.fingerId] = true;
					            JumpAnimationStart();
					            timer = Time.time + 0.5f;
                                jumpAmount--;
					        }
                        break;
	                }
	            }
	        }
			else if (touch.phase == TouchPhase.Ended)
			{
                if (tutorialMode == TutorialMode.Lance)
                {
                    // The lance fires on lift only if this finger did not already jump or drop
                    // during the touch.
                    if (LanceAimed && !touchJmp[touch.fingerId] && !touchDrop[touch.fingerId] && InputHoldTime < Time.time)
                    {
	    				game.UnPause();
                        PlayAnimation();
                        lance.StartLancing();
                        tutorialMode = TutorialMode.None;
                    }
                }
                // Clearing here frees the finger's slot for its next touch.
                touchJmp[touch.fingerId] = false;
                touchDrop[touch.fingerId] = false;
			}
            touchPos[touch.fingerId] = touch.deltaPosition;
        }
    }
	

	private float timer;

    void Jump()
	{
		// The condition reduces to jumpAmount > 0, whatever the vertical speed.
		if ((rigidbody2D.velocity.y == 0 && jumpAmount > 0) || jumpAmount > 0)
		{
			timer = Time.time + 0.5f;
            rigidbody2D.velocity = Vector2.zero;
			rigidbody2D.AddForce(Vector2.up*jumpSpeed);
			jumpAmount--;
			JumpAnimationStart();
		}
	}
	
	/// <summary>
	/// Rising faster than 0.2 ignores PlayerPhysics–Ground collisions for the whole layers; at zero
	/// or downward speed they return unless a drop is running; between 0 and 0.2 nothing changes.
	/// </summary>
	void GroundCheck()
	{
		if (rigidbody2D.velocity.y > 0.2f)
		{ DisableGround(); }
		else if (rigidbody2D.velocity.y <= 0 && !falling)
		{ EnableGround(); }
	}
	
	void DisableGround()
	{ Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("PlayerPhysics"), LayerMask.NameToLayer("Ground"), true); }
	
	void EnableGround()
	{ Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("PlayerPhysics"), LayerMask.NameToLayer("Ground"), false); falling = false; }
	
	
    
	
		IEnumerator groundCheck ()
		{ 
			while (true)
			{
                // Skipped while jumpAmount is 2, so grounded stays true from landing until a jump
                // spends a charge; the raycast runs only at exactly zero vertical speed.
                if (jumpAmount != 2 && timer < Time.time)
                {
                    grounded = false;
                    if (rigidbody2D.velocity.y == 0)
                    {
                        // No distance is given, so the ray reaches without limit straight down
                        // from ray.
                        hit = Physics2D.Raycast(ray.position, Vector2.up * -1);
                        // Only a hit from inside a collider, fraction zero, counts as standing on
                        // it; a ray that hits nothing has no collider.
                        if (hit.collider != null && hit.fraction <= 0)
                        {
                            if (hit.collider.tag == "Ground" || hit.collider.tag == "SolidGround" || hit.collider.gameObject.name == "Box" || hit.collider.gameObject.name == "DarkBox")
                            {
                                // Landing on any listed tag or name restores two jumps, which
                                // allows a double jump.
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

		/// <summary>
		/// Called every 0.2 seconds from Start and spawns smoke at the smoke object while grounded
		/// and unpaused.
		/// </summary>
		void SmokeCheck ()
		{
			if (grounded && !game.IsPaused)
			{
				EffectManager._PlayParticleEffect("smoke", smoke.transform.position);
			}
		}

		void JumpAnimationStart()
		{
			dudeAnimator.SetTrigger("jumpStart");
			horseAnimator.SetTrigger("jumpStart");
		}

		void JumpAnimationEnd()
		{
			dudeAnimator.SetTrigger("jumpEnd");
			horseAnimator.SetTrigger("jumpEnd");
		}
	
}
