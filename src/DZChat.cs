/*
 * Networked chat. Return focuses the input, and a submitted line goes to every peer through the
 * Message RPC with the local player name. Each peer keeps its own last four lines and redraws them
 * newest first.
 */
using UnityEngine;
using System.Collections.Generic;

public class DZChat : MonoBehaviour {
	private List<string> msgs = new List<string>();

	private UnityEngine.UI.InputField in_field;
	private UnityEngine.UI.Text out_text;

	public static DZChat inst;

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Return)) {
			in_field.Select();
		}
	}

	void Awake() {
		in_field = GameObject.FindObjectOfType<UnityEngine.UI.InputField>();
		out_text = GameObject.Find("OutText").GetComponent<UnityEngine.UI.Text>();
		inst = this;
	}

	public void OnEnterMessage() {
		SendMessage(in_field.text);
		in_field.text = string.Empty;
	}

	public void SendMessage(string message) {
		GetComponent<NetworkView>().RPC("Message", RPCMode.All, ServerSetting.playerName, message);
	}

	public void SendSysMessage(string message) {
		GetComponent<NetworkView>().RPC("Message", RPCMode.All, string.Empty, message);
	}

	[RPC]
	public void Message(string player_name, string message) {
		string line = string.Empty;
		// An empty name marks a system message, shown with no "name: " prefix.
		if(player_name != string.Empty)
			line = player_name + ": ";
		line += message;

		msgs.Add(line);
		// Caps the history at four, so the fifth line drops the oldest.
		if(msgs.Count > 4)
			msgs.RemoveAt(0);

		// Rebuilt from scratch each time, with the newest line at the top.
		out_text.text = string.Empty;
		for(int i = msgs.Count - 1; i >= 0; i--) {
			out_text.text += msgs[i] + "\n";
		}
	}

	void OnPlayerConnected(NetworkPlayer player) {
		// Called directly rather than by RPC, so only this peer shows the notice.
		Message(string.Empty,"new player connected...");
	}
}
