/*
 * Aims and fires the player's lance. StartLancing does nothing while the tutorial is dashing;
 * otherwise it plays the attack sound, aims, triggers the thrust animation, starts the tutorial's
 * dash and plays the particle system. Rotate turns a screen point at the horizontal centre and the
 * pointer's height into a world point, looks at it, and keeps only a z rotation.
 */
using UnityEngine;

public class tutorialLance : MonoBehaviour {

	private Vector3 mousePos;
	private Vector3 tmp;
	public float lanceSpeed;
    private Vector3 goal,target,target1;
	private Vector3 start;
	private bool lanceExtended;
	private bool lanceGoingDown;
	private bool lancing;
	public float lanceLength;
    private Vector3 upAxis;    
    private Vector3 mouseScreenPosition;
    private Vector3 mouseWorldSpace;
    private float screenResolutionX;
    private tutorial tgame;
    private float gameSpeedTmp;
    public ParticleSystem PS;
    private Animator dashAnimator;
    private Animator lanceAnimator;
    private tutorial game;

	void Awake()
	{
        gameSpeedTmp = 0.0f;
        // The screen width is captured once, so a later resolution change is not seen by Rotate.
        screenResolutionX = Screen.width;
        this.upAxis = new Vector3(0,0,-1);
        game = GameObject.FindWithTag("GameManager").GetComponent<tutorial>();
        dashAnimator =  transform.parent.parent.gameObject.GetComponent<Animator>();
        lanceAnimator = GetComponent<Animator>();
	}
    
	public void StartLancing()
	{
		if(!game.Dashing)
		{
			AudioManager._PlaySound("Attack");
			Rotate();
			lanceAnimator.SetTrigger("thrust");
			game.Dash();
			PS.Play();
		}
	}
    
    void Rotate()
    {
        this.mouseScreenPosition = Input.mousePosition;
        mouseScreenPosition.z = transform.position.z;
        // x is fixed at the screen centre, so only the pointer's vertical position sets the aim.
        mouseScreenPosition.Set(screenResolutionX /2, mouseScreenPosition.y, mouseScreenPosition.z);
        mouseWorldSpace = Camera.main.ScreenToWorldPoint(mouseScreenPosition);
        transform.LookAt(mouseWorldSpace, upAxis ); 
        
        tmp = Vector3.zero;
        // The LookAt result is turned into a 2D rotation about z; an angle of 0 becomes -90.
        tmp.z = -transform.eulerAngles.z - 90;
        transform.eulerAngles = tmp;

        mouseWorldSpace.z = 0;
    }
}
