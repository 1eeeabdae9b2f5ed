/*
 * Controls the session and spawning. In the Menu scene Start opens a server, and elsewhere it
 * calls GameMenu.OnBack. Once is_start is set, Update checks that a client still has a connection.
 * The server also re-registers with the master server, and the local character is spawned after
 * the team is chosen. On the server, bots are added every 3 s up to the player cap. When a player
 * disconnects, the server destroys their character and removes them from the roster.
 */
using UnityEngine;
using System.Collections.Generic;

public class Respawn : MonoBehaviour {
	public Transform char_pref;
	public Transform bot_pref;

	public Transform selectCmdPanel;
	public static bool is_start;
	
	private Transform myChar;

	private List<Transform> respPoints = new List<Transform>();

	/// <summary>
	/// int.MinValue means no team has been chosen yet.
	/// </summary>
	public int myCmd = int.MinValue;
	
	private float respDelay = 10;
	/// <summary>
	/// Starts at respDelay, so the first spawn comes on the first eligible frame and later ones
	/// wait 10 s.
	/// </summary>
	private float rdt1 = 10;
	private float reg_intr = 100;
	private float rt1;
	
	private float bot_intr = 3;
	private float bt1;
	
	public static Respawn inst = null;

	// Use this for initialization
	void Start () {
		is_start = false;

		// The first master-server registration comes about 5 s after start, then every 100 s.
		rt1 = reg_intr - 5;
		inst = this;
		if(Application.loadedLevelName == "Menu")
		Network.InitializeServer(0, ServerSetting.port);
		else
		{
			GameMenu.Instance.OnBack();
		}
	}

	public void Restart() {
	}

	void InitRespPoints(){
		respPoints.Clear();
		// Team 0, the mode-3 value, spawns at any Otmetka; other teams use their own RespPoints.
		if(myCmd == 0) {
			foreach(var op in FindObjectsOfType<Otmetka>()) {
				respPoints.Add(op.transform);
			}
		}else {
			foreach(var rp in FindObjectsOfType<RespPoint>()) {
				if(rp.CmdID == myCmd)
					respPoints.Add(rp.transform);
			}
		}
	}

	void OnDisconnectedFromServer (NetworkDisconnection info) {
		if(Network.isClient) {
			is_start = false;
			MapSettings.is_end = true;
			DZChat.inst.Message(string.Empty, "connection error...");
		}
	}

	// Update is called once per frame
	void Update () {
		if(!is_start)
			return;
		
		// Catches a lost connection even if OnDisconnectedFromServer did not fire.
		if(Network.isClient && Network.connections.Length == 0) {
			is_start = false;
			MapSettings.is_end = true;
			
			DZChat.inst.Message(string.Empty, "connection error...");
		}

		rt1 += Time.deltaTime;
		if(Network.isServer && rt1 > reg_intr && Application.loadedLevelName != "Menu") {
			rt1 = 0;
			MasterServer.RegisterHost(ServerSetting.gameType,ServerSetting.serverName, "map: " + (ServerSetting.map_index == 0 ? "space ship" : "space station")
					+ "   players: " + Network.connections.Length);
		}
		// SelectCMD.cmd stays int.MinValue until a button is pressed. Until then this branch runs
		// every frame and rebuilds an empty or team-0 list.
		if(myCmd == int.MinValue) {
			if(SelectCMD.inst != null)
				myCmd = SelectCMD.inst.cmd;
			InitRespPoints();
		}

		// Unity's null check also passes once the spawned character has been destroyed, so its
		// death starts the respawn timer.
		if(myChar == null && myCmd >= 0 && respPoints.Count > 0) {
			rdt1 += Time.deltaTime;
			if(rdt1 > respDelay) {
				rdt1 = 0;
				RespChar();
			}
		}

		bt1+= Time.deltaTime;
		if(bt1 > bot_intr && Network.isServer) {
			bt1 = 0;
			RespBot();
		}
	}

	void RespChar() {
		Transform sp = respPoints[Random.Range(0, respPoints.Count)].transform;
		myChar = (Transform)Network.Instantiate(char_pref, sp.position, sp.rotation, 1);
	}

	void RespBot() {
		int cmd_1 = 0;
		int cmd_2 = 0;

		// The cap counts live bots plus players of teams 0, RED and BLUE.
		if(FindObjectsOfType<BotChar>().Length + PlayerList.inst.GetCmdList(0).Count + PlayerList.inst.GetCmdList(TEAM.RED).Count + PlayerList.inst.GetCmdList(TEAM.BLUE).Count >= ServerSetting.max_players_count) {
			return;
		}
		
		foreach(BotChar bc in FindObjectsOfType<BotChar>()) {
			// A bot not on RED counts for the second team.
			if(bc.GetComponent<MoveChar>().current_cmd == TEAM.RED) cmd_1++;
			else cmd_2++;
		}
		cmd_1 += PlayerList.inst.GetCmdList(TEAM.RED).Count;
		cmd_2 += PlayerList.inst.GetCmdList(TEAM.BLUE).Count;
		
		int next_cmd = 0;
		// Tops up the smaller team, with ties going to BLUE: 2 red and 3 blue give RED, 3 and 3
		// give BLUE.
		if(cmd_2 > cmd_1) {
			next_cmd = TEAM.RED;
		}else {
			next_cmd = TEAM.BLUE;
		}
		if(ServerSetting.gameMode == 3) {
			next_cmd = 0;
		}
		
		List<Transform> resp = new List<Transform>();
		if(next_cmd == 0) {
			foreach(var op in FindObjectsOfType<Otmetka>()) {
				resp.Add(op.transform);
			}
		}else {
			foreach(var rp in FindObjectsOfType<RespPoint>()) {
				if(rp.CmdID == next_cmd)
					resp.Add(rp.transform);
			}
		}
		
		// Needs at least one matching spawn point; the int Random.Range excludes its upper bound.
		Transform sp = resp[Random.Range(0, resp.Count)].transform;

		// Static value set just before the new bot is created and given its BotChar.
		BotChar.next_cmd = next_cmd;
		
		Transform t = (Transform)Network.Instantiate(char_pref, sp.position, sp.rotation, 1);
		// A bot is the player prefab with BotChar added only on the server, after the network
		// instantiate.
		t.gameObject.AddComponent<BotChar>();
	}

	void OnPlayerDisconnected(NetworkPlayer player){
		DZChat.inst.Message(string.Empty,"player disconnected");
		if(Network.isServer) {
			foreach(var mc in FindObjectsOfType<MoveChar>()) {
				// For the leaving player: drops any carried flag, clears the player's and the
				// view's buffered RPCs, destroys the character and removes the roster row.
				if(mc.nPlayer == player) {
					mc.BrokeFlag();
					print(Random.value);
					Network.RemoveRPCs(player);
					Network.RemoveRPCs(mc.gameObject.GetComponent<NetworkView>().viewID);
					Network.Destroy(mc.gameObject);
					PlayerList.inst.RemovePlr(player);
				}
			}
		}
	}
}
