/*
 * Connects to the address typed in the sibling IP field on ServerSetting.port, and loads level 1
 * only on NoError.
 */
using UnityEngine;

public class ConnectToLocal : MonoBehaviour {
	public MapSettings map;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Click() {
		UnityEngine.UI.InputField ip_field = transform.parent.FindChild("IP").GetComponent<UnityEngine.UI.InputField>();
		NetworkConnectionError err = Network.Connect(ip_field.text, ServerSetting.port);
		// ConnectionFailed and every other error code leave the menu as it is.
		if(err != NetworkConnectionError.ConnectionFailed) {
			if(err == NetworkConnectionError.NoError)
				MainMenu.Instance.LoadLevel(1);
		}
	}
}
