/*
 * Eases this object's position and scale toward targets set by SetTarget. Until SetTarget is
 * called, the targets are its own starting values, so it stays put.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour 
{
	public float speed;
    public float Speed = 1.0f;

	private Vector3 targetPos = Vector3.zero;
	private Vector3 targetScale = Vector3.zero;

	void Start()
	{
		// A zero target means SetTarget has not run before Start.
		if (targetPos == Vector3.zero)
		{
			targetPos = transform.position;
		}

		if (targetScale == Vector3.zero)
		{
			targetScale = transform.localScale;	
		}
	}

	void Update()
	{ 
        if (transform.position != targetPos)
        {
			// Moves at 20 units per second and scales at 0.8 per second, each stopping exactly on
			// its target.
			transform.position = Vector3.MoveTowards (transform.position, targetPos, 20 * Time.deltaTime);
        }

        if (transform.localScale != targetScale)
        { 
			transform.localScale = Vector3.MoveTowards (transform.localScale, targetScale, 0.8f * Time.deltaTime);
        }
	}

    public void SetTarget(Vector2 pos, Vector2 scale)
    {
        targetPos = new Vector3(pos.x, pos.y, 0);
        targetScale = new Vector3(scale.x, scale.y, 1);
        // The x distance divided by 60: moving from x 0 to x 12 gives 0.2.
        speed = (pos.x - transform.position.x) / 60f;
    }
}
