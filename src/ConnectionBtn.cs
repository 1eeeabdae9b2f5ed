/*
 * A server-list entry: SetHost fills the label and must run before OnClick, which connects to that
 * host and loads level 1 on success.
 */
using UnityEngine;

public class ConnectionBtn : MonoBehaviour {
	private HostData hd;

	public MapSettings map;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void OnClick() {
		// The chosen host is stored in MapSettings.hd before the connection is tried.
		MapSettings.hd = hd;
		NetworkConnectionError err = Network.Connect(hd);
		if(err == NetworkConnectionError.NoError)
			MainMenu.Instance.LoadLevel(1);
	}

	public void SetHost(HostData hd_) {
		hd = hd_;
		transform.GetComponentInChildren<UnityEngine.UI.Text>().text = hd.gameName + "\n" + hd.comment;
	}
}
