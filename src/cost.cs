using UnityEngine;

/// <summary>
/// Holds no behaviour; only Unity's empty Start and Update stubs.
/// </summary>
public class cost : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
