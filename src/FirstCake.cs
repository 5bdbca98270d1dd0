/*
 * On enable(), shows the first child, cached in Start, and launches it spinning leftward and
 * upward.
 */
using UnityEngine;

public class FirstCake : MonoBehaviour
{
	private GameObject cake;

	void Start()
	{
		cake = transform.GetChild(0).gameObject;
	}

	public void enable()
	{
		cake.SetActive(true);
		cake.rigidbody2D.AddTorque(5.0f);
		cake.rigidbody2D.AddForce(new Vector2(-450.0f, 200.0f));
	}
}
