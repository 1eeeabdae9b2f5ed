/*
 * A health pickup that only the server runs. A character whose Life is below its maximum and
 * enters the trigger gets SetHealth with its current value plus 50. The pickup is then hidden on
 * every peer through a buffered Hide. After 20 seconds hidden, the server sends Show.
 */
using UnityEngine;

public class Aid : MonoBehaviour {
	private Transform child;
	private float rt1;
	private float health = 50;
	private float respawnTime = 20;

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
		// Clients ignore triggers, and a hidden pickup cannot be collected twice.
		if(Network.isClient || !child.gameObject.activeSelf) {
			return;
		}
		if(c.GetComponent<Life>()) {
			if(c.GetComponent<Life>().Cur_lifes < c.GetComponent<Life>().Max_lifes) {
				c.GetComponent<NetworkView>().RPC("SetHealth", RPCMode.All, c.GetComponent<Life>().Cur_lifes + health);
				GetComponent<NetworkView>().RPC("Hide",RPCMode.AllBuffered);
			}
		}
	}

	[RPC]
	void Hide() {
		// Resets the timer so the respawn count starts from the moment of pickup.
		rt1 = 0;
		child.gameObject.SetActive(false);
	}

	[RPC]
	void Show() {
		child.gameObject.SetActive(true);
	}
}
