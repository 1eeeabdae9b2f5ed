using UnityEngine;

public class GameLimit : MonoBehaviour {
	public float limit_seconds = 120;

	public Transform child;

	private float t1;

	// Use this for initialization
	void Start () {
		t1 = 0;
	}
	
	// Update is called once per frame
	void Update () {
		t1 += Time.deltaTime;
		// A limit of zero or less turns the timer off. Past the limit, the child is shown and the
		// peer disconnects.
		if(limit_seconds > 0 && t1 > limit_seconds) {
			child.gameObject.SetActive(true);
			Network.Disconnect();
		}
	}
}
