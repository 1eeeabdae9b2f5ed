/*
 * A weapon pickup that only the server runs. A character that lacks gunType and enters the trigger
 * gets it through a buffered SetGun, and the pickup hides on every peer. After 30 seconds hidden,
 * the server shows it again.
 */
using UnityEngine;

public class Plasmogan : MonoBehaviour {
	private Transform child;
	public int gunType = 2;
	private float rt1;
	private float respawnTime = 30;

	// Use this for initialization
	void Start () {
		child = transform.GetChild(0);
	}
	
	// Update is called once per frame
	void Update () {
		if(Network.isServer && !child.gameObject.activeSelf) {
			rt1 += Time.deltaTime;
			if(rt1 > respawnTime) {
				rt1 = 0;
				GetComponent<NetworkView>().RPC("Show",RPCMode.AllBuffered);
			}
		}
	}

	void OnTriggerEnter(Collider c) {
		if(Network.isClient || !child.gameObject.activeSelf) {
			return;
		}
		if(c.GetComponent<MoveChar>()) {
			if( !c.GetComponent<MoveChar>().IsGunEnable(gunType)) {
				// Buffered, so peers that join later replay the gun grant on that character.
				c.GetComponent<NetworkView>().RPC("SetGun",RPCMode.AllBuffered, gunType);
				GetComponent<NetworkView>().RPC("Hide",RPCMode.AllBuffered);
			}
		}
	}

	[RPC]
	void Hide() {
		// Resets the timer so the respawn count starts from the pickup.
		rt1 = 0;
		child.gameObject.SetActive(false);
	}

	[RPC]
	void Show() {
		child.gameObject.SetActive(true);
	}
}
