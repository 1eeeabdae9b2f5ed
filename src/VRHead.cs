/*
 * Drives the head from the phone gyro: gravity sets its up vector each frame, yaw rate builds a
 * head turn, and turning past ±10 degrees rotates the root body instead.
 */
using UnityEngine;

public class VRHead : MonoBehaviour {

	Quaternion def_rot;
	Vector3 angles;
	float y = 0;
	Transform root_t;

	void Start()
	{
		Input.gyro.enabled = true;
		def_rot = transform.localRotation;
		angles = transform.localEulerAngles;
		root_t = transform.root;
	}

	void LateUpdate()
	{
		transform.up = new Vector3(Input.gyro.gravity.normalized.x, -Input.gyro.gravity.normalized.y, -Input.gyro.gravity.normalized.z);
		// Yaw rate (radians per second) accumulates into y in degrees, giving the head's turn
		// relative to the body.
		if (Mathf.Abs(Input.gyro.rotationRate.y) > 0.1f) y -= Input.gyro.rotationRate.y * Mathf.Rad2Deg * Time.deltaTime;
		float max_rot = 10;
		if (y > max_rot)
		{
			// The overflow goes to the root, e.g. y = 14 turns the root 4 degrees and leaves y at
			// 10.
			root_t.Rotate (Vector3.up, y-max_rot, Space.World);
			y = max_rot;
		}

		if (y < -max_rot) 
		{
			root_t.Rotate (Vector3.up, y+max_rot, Space.World);
			y = -max_rot;
		}
		transform.Rotate (transform.up, y, Space.World);
		// Adds the root's world yaw so the head follows the body's heading.
		transform.Rotate (Vector3.up, root_t.eulerAngles.y, Space.World);
	}
}
