/*
 * The owner broadcasts its position to all peers about every second, and new connections get the
 * current position. The server treats t1 as time since the last update and closes the
 * MoveChar.nPlayer connection after more than 10 seconds.
 */
using UnityEngine;

public class NetPosition : MonoBehaviour {
	private Vector3 last_pos;

	private float t1 = 0;
	private float intrvl = 1;

	bool is_connected = true;

	// Use this for initialization
	void Start () {
		last_pos = transform.position;
		is_connected = true;
	}
	
	// Update is called once per frame
	void Update () {
		t1 += Time.deltaTime;
		// On the server t1 is reset only by an owned send or by receiving SyncronizationPos.
		if(Network.isServer && t1 > 10)
		{
			Network.CloseConnection( GetComponent<MoveChar>().nPlayer, false);
		}
		if(t1 < intrvl)
			return;

		// Non-owners never reset t1 here, so they check again every frame.
		if(GetComponent<NetworkView>().isMine) {
			t1 = 0;
			GetComponent<NetworkView>().RPC("SyncronizationPos",RPCMode.All, transform.position);
			last_pos = transform.position;
		}
	}

	void OnPlayerConnected(NetworkPlayer player){
		GetComponent<NetworkView>().RPC("SyncronizationPos",player, transform.position);
	}

	[RPC]
	void SyncronizationPos(Vector3 pos) {
		if(Network.isServer) {
			t1 = 0;
		}
		transform.position = pos;
	}
}
