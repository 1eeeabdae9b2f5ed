/*
 * A per-peer roster of players with name, team, score and deaths, matched by NetworkPlayer guid.
 * Add inserts or updates, and Remove goes to every peer by RPC. AddScore and AddDeath change only
 * the local copy. Update then sends one player's score and deaths to the other peers each second,
 * and they overwrite theirs.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerList : MonoBehaviour {
	public static PlayerList inst;

	public static Color redAlpha02 = new Color(1,0,0,0.2f);
	public static Color blueAlpha02 = new Color(0,0,1,0.2f);

	/// <summary>
	/// One roster row; score and death start at zero.
	/// </summary>
	public class PlayerData {
		public NetworkPlayer player;
		public string name;
		public int cmd;
		public int score;
		public int death;
		public PlayerData(NetworkPlayer p, string n, int c) {
			player = p;
			name = n;
			cmd = c;
			score = 0;
			death = 0;
		}
	}

	private List<PlayerData> plList = new List<PlayerData>();

	private float t1;
	private int i_s;
	private float s_intr = 1;

	void Awake() {
		inst = this;
	}

	/// <summary>
	/// Inserts or updates by guid: a known player keeps score and deaths, and only name and team
	/// change.
	/// </summary>
	public void Add(NetworkPlayer p, string n, int c) {
		print("add player:  " + n);
		for(int i = 0; i < plList.Count; i++) {
			if(plList[i].player.guid == p.guid) {
				plList[i].name = n;
				plList[i].cmd = c;
				return;
			}
		}
		plList.Add(new PlayerData(p,n,c));
	}

	public void RemovePlr(NetworkPlayer p) {
		GetComponent<NetworkView>().RPC("Remove", RPCMode.All, p);
	}

	[RPC]
	void Remove(NetworkPlayer p) {
		// When no row matches, i ends equal to Count, so an unknown player removes nothing.
		int i = 0;
		foreach(var pl in plList) {
			if(pl.player.guid == p.guid) break;
			i++;
		}

		if(i < plList.Count) {
			plList.RemoveAt(i);
		}
	}

	public void AddScore(NetworkPlayer p){
		for(int i = 0; i < plList.Count; i++) {
			// Every row with that guid is changed, not just the first.
			if(plList[i].player.guid == p.guid ) {
				plList[i].score++;
			}
		}
	}

	public void AddDeath(NetworkPlayer p){
		for(int i = 0; i < plList.Count; i++) {
			if(plList[i].player.guid == p.guid ) {
				plList[i].death++;
			}
		}
	}
	
	/// <summary>
	/// Returns a new list holding the same PlayerData objects, so changes to its rows show in the
	/// roster.
	/// </summary>
	public List<PlayerData> GetCmdList(int c) {
		List<PlayerData> ret = new List<PlayerData>();
		foreach(var plr in plList) {
			if(plr.cmd == c)
				ret.Add(plr);
		}
		return ret;
	}

	// Update is called once per frame
	void Update () {
		t1 += Time.deltaTime;
		if(t1 > s_intr && plList.Count > 0) {
			t1 = 0;
			// Wraps the index, which also covers a roster that shrank after removals.
			if(i_s >= plList.Count)
				i_s = 0;
			// One row per second: with 3 players, rows 0, 1 and 2 go out about a second apart,
			// then row 0 again, so a full pass takes 3 s.
			GetComponent<NetworkView>().RPC("SetScore", RPCMode.Others, plList[i_s].player,plList[i_s].score,plList[i_s].death);
			i_s++;
		}
	}

	[RPC]
	void SetScore(NetworkPlayer p, int s, int d){
		for(int i = 0; i < plList.Count; i++) {
			if(plList[i].player.guid == p.guid ) {
				plList[i].death = d;
				plList[i].score = s;
			}
		}
	}
}
