using UnityEngine;

/// <summary>
/// Moves the object by a constant speed every frame, with no pause check.
/// </summary>
public class MoveEnemy : MonoBehaviour {
	public Vector2 move;
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		// Multiplying by deltaTime makes move a speed in units per second.
		transform.Translate (move*Time.deltaTime);
	}
}
