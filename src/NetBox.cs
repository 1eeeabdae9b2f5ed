/*
 * Syncs a physics box from the server. About once a second the server sends position, velocity,
 * rotation and angular velocity to the other peers, and they overwrite their local state.
 */
using UnityEngine;

public class NetBox : MonoBehaviour {
	private float interval = 1;
	private float t1;

	private NetworkView nv;

	// Use this for initialization
	void Start () {
		nv = GetComponent<NetworkView>();
		// A random start phase spreads out the boxes' sends; for example 0.4 makes the first send
		// about 0.6 s later.
		t1 = Random.value * interval;
	}
	
	// Update is called once per frame
	void Update () {
		t1+= Time.deltaTime;
		// Clients still add to the timer but never send.
		if(t1 < interval || Network.isClient)
			return;
		t1 = 0;
		nv.RPC("SendData",RPCMode.Others, transform.position, GetComponent<Rigidbody>().velocity, transform.eulerAngles, GetComponent<Rigidbody>().angularVelocity);
	}

	[RPC]
	void SendData(Vector3 pos, Vector3 vel, Vector3 ang, Vector3 angVel) {
		transform.position = pos;
		GetComponent<Rigidbody>().velocity = vel;
		transform.eulerAngles = ang;
		GetComponent<Rigidbody>().angularVelocity = angVel;
	}

	void OnCollisionEnter(Collision c) {
		// Sets the timer 0.05 s short of the interval, so a fresh state goes out about 50 ms after
		// any collision.
		t1 = interval - 0.05f;
	}
}
