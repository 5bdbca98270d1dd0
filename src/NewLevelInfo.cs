using UnityEngine;

/// <summary>
/// Holds a level's name, icon and cost; the lifecycle methods are empty.
/// </summary>
public class NewLevelInfo : MonoBehaviour 
{
	public string LevelName;
	public Sprite LevelIcon;
	public int Cost;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
