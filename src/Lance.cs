/*
 * Performs the lance attack that PlayerControl starts on a tap. StartLancing does nothing while
 * Game reports a dash; otherwise it plays the attack sound, aims the lance, fires the thrust
 * animation, starts the dash and plays the particle system.
 */
using UnityEngine;

public class Lance : MonoBehaviour
{
	private Vector3 mousePos;
	private Vector3 tmp;
	public float lanceSpeed;
	private Vector3 goal;
	private Vector3 target, target1, start;
	private bool lanceExtended;
	private bool lanceGoingDown, lancing;
	public float lanceLength;
	private Vector3 upAxis;
	private Vector3 mouseScreenPosition, mouseWorldSpace;
	private float screenResolutionX;
	private tutorial tgame;
	private float gameSpeedTmp;
    public ParticleSystem PS;

    private Animator dashAnimator;
    private Animator lanceAnimator;
    private Game game;

	void Awake()
	{
		gameSpeedTmp = 0f;
		screenResolutionX = Screen.width;
        upAxis = new Vector3(0f, 0f, -1f);
        game = GameObject.FindWithTag("GameManager").GetComponent<Game>();

        dashAnimator = transform.parent.parent.gameObject.GetComponent<Animator>();
        lanceAnimator = GetComponent<Animator>();
	}
	
	public void StartLancing()
	{
        if (!game.Dashing)
        {
            AudioManager._PlaySound("Attack");
            Rotate();
            lanceAnimator.SetTrigger("thrust");
            game.Dash();
            PS.Play();


        }
	}

	private void Rotate ()
	{
		mouseScreenPosition = Input.mousePosition;
		
		// ScreenToWorldPoint reads z as the distance from the camera, and here the lance's own z
		// is used.
		mouseScreenPosition.z = transform.position.z;
		
		// Pinning x to the screen's horizontal centre means the aim depends only on the pointer's
		// height.
		mouseScreenPosition.Set(screenResolutionX / 2.0f, mouseScreenPosition.y, mouseScreenPosition.z);
		
		mouseWorldSpace = Camera.main.ScreenToWorldPoint(mouseScreenPosition);
		
		transform.LookAt(mouseWorldSpace, upAxis);
		
		// set the local t so that only the z axis can change
		tmp = Vector3.zero;
		// The LookAt result becomes a pure z rotation by negating its z angle and subtracting 90
		// degrees.
		tmp.z = -transform.eulerAngles.z - 90f;
		transform.eulerAngles = tmp;

		mouseWorldSpace.z = 0f;
	}
}
