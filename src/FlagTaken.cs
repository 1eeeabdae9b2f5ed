/*
 * A HUD overlay hidden at Start; Show enables it and gives every child Image a 0.2-alpha tint,
 * blue for RED and red for any other team.
 */
using UnityEngine;

public class FlagTaken : MonoBehaviour {
	public static FlagTaken inst;
	
	// Use this for initialization
	void Start () {
		inst = this;
		Hide();
	}
	
	public void Show(int cmd) {
		gameObject.SetActive(true);
		Color c = PlayerList.redAlpha02;
		if(cmd == TEAM.BLUE) c = PlayerList.redAlpha02;
		if(cmd == TEAM.RED) c = PlayerList.blueAlpha02;
		foreach(var im in GetComponentsInChildren<UnityEngine.UI.Image>()) {
			im.color = c;
		}
	}
	
	public void Hide() {
		gameObject.SetActive(false);
	}
}
