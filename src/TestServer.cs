using UnityEngine;

public class TestServer : MonoBehaviour {
	public Transform char_prefab;

	// Use this for initialization
	void Start () {
		// Allows one connection on port 2222 without NAT punchthrough, then spawns a character at
		// once.
		Network.InitializeServer(1, 2222, false);
		Network.Instantiate(char_prefab, transform.position, transform.rotation,1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
