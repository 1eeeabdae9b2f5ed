using UnityEngine;

public class InitNetBox : MonoBehaviour {
	public Transform netBox;

	// Use this for initialization
	void Start () {
		// Destroy takes effect at the end of the frame, so the server still spawns the networked
		// copy here.
		Destroy(gameObject);
		if(Network.isServer) {
			Network.Instantiate(netBox, transform.position, transform.rotation, 1);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
