/*
 * Each late update clamps angle to -15..15 and tilts about the root's right axis.
 */
using UnityEngine;

public class SpineControlV : MonoBehaviour
{
	public float angle = 0;

	void Start () 
	{
	
	}

	void LateUpdate () 
	{
		if (angle > 15) angle = 15;
		if (angle < -15) angle = -15;

		transform.Rotate (transform.root.right, -angle, Space.World);
	}
}
