/*
 * The owner checks its Y rotation every 0.2 s and sends it only when it has changed. Receivers
 * replace only the Y angle.
 */
using UnityEngine;

public class NetYRot : MonoBehaviour {
	private float last_y_rot;

	private float t1 = 0;
	private float intrvl = 0.2f;

	// Use this for initialization
	void Start () {
		last_y_rot = transform.eulerAngles.y;
	}
	
	// Update is called once per frame
	void Update () {
		t1 += Time.deltaTime;
		if(t1 < intrvl)
			return;
		// Reset on every check, so a steady yaw is never sent again except to peers that join
		// later.
		t1 = 0;

		if(GetComponent<NetworkView>().isMine && (last_y_rot != transform.eulerAngles.y ) ) {
			GetComponent<NetworkView>().RPC("SyncronizationYRot",RPCMode.All, transform.eulerAngles.y);
			last_y_rot = transform.eulerAngles.y;
		}
	}

	
	void OnPlayerConnected(NetworkPlayer player){
		GetComponent<NetworkView>().RPC("SyncronizationYRot",player, transform.eulerAngles.y);
	}

	[RPC]
	void SyncronizationYRot(float y_rot) {
		// X and Z are kept from the local transform.
		transform.eulerAngles = new Vector3(transform.eulerAngles.x,y_rot,transform.eulerAngles.z);
	}
}
