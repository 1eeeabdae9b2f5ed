/*
 * The owner checks its rigidbody velocity every 0.2 s and sends it to all peers when it has
 * changed. It also sends it once more than 1 s has passed with no send.
 */
using UnityEngine;

public class NetVelocity : MonoBehaviour {
	private Vector3 last_vel;

	private float t1 = 0;
	private float intrvl = 0.2f;

	// Use this for initialization
	void Start () {
		last_vel = GetComponent<Rigidbody>().velocity;
	}
	
	// Update is called once per frame
	void Update () {
		t1 += Time.deltaTime;
		if(t1 < intrvl)
			return;

		// t1 is not reset when velocity is unchanged. With a steady velocity it keeps growing past
		// 0.2 until it passes 1, which forces a send.
		if(GetComponent<NetworkView>().isMine && (last_vel != GetComponent<Rigidbody>().velocity || t1 > 1) ) {
			t1 = 0;
			GetComponent<NetworkView>().RPC("SyncronizationVel",RPCMode.All, GetComponent<Rigidbody>().velocity);
			last_vel = GetComponent<Rigidbody>().velocity;
		}
	}

	void OnPlayerConnected(NetworkPlayer player){
		// Gives a newly connected peer the current velocity at once.
		GetComponent<NetworkView>().RPC("SyncronizationVel",player, GetComponent<Rigidbody>().velocity);
	}

	[RPC]
	void SyncronizationVel(Vector3 vel) {
		GetComponent<Rigidbody>().velocity = vel;
	}
}
