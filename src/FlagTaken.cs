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
		if(cmd == 2) c = PlayerList.redAlpha05;
		if(cmd == 1) c = PlayerList.blueAlpha05;
		foreach(var im in GetComponentsInChildren<UnityEngine.UI.Image>()) {
			im.color = c;
		}
	}
	
	public void Hide() {
		gameObject.SetActive(false);
	}
}
