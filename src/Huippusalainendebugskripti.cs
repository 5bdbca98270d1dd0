/*
 * Clicking this object's collider calls an empty handler, so nothing happens.
 */
using UnityEngine;

public class Huippusalainendebugskripti : MonoBehaviour
{
	private void OnMouseDown()
	{
	}
}
