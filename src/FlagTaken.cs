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
		Color c = PlayerList.redAlpha05;
		if(cmd == TEAM.BLUE) c = PlayerList.redAlpha05;
		if(cmd == TEAM.RED) c = PlayerList.blueAlpha05;
		foreach(var im in GetComponentsInChildren<UnityEngine.UI.Image>()) {
			im.color = c;
		}
	}
	
	public void Hide() {
		gameObject.SetActive(false);
	}
}
