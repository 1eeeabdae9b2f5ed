/*
 * A corpse. Start clears the buffered RPCs of its network view and destroys the object after 5 s.
 * SetCMD tints every child renderer by team: red, blue, or white for any other value.
 */
using UnityEngine;

public class Trup : MonoBehaviour {
	private float t = 5;

	private float t1;
	
	// Use this for initialization
	void Start () {
		// Clearing the view's buffered RPCs keeps peers that join later from replaying calls for
		// this short-lived object.
		Network.RemoveRPCs(GetComponent<NetworkView>().viewID);
		Destroy(gameObject, t);
	}
	
	[RPC]
	public void SetCMD(int cmd) {
		Color color = new Color(1,1,1);
		if(cmd == TEAM.RED) color = new Color(1,0,0);
		if(cmd == TEAM.BLUE) color = new Color(0,0,1);
		foreach(Renderer ren in transform.GetComponentsInChildren<Renderer>()) ren.material.color = color;
	}
	
	// Update is called once per frame
	void Update () {

	}
}
