/*
 * One capture-the-flag flag per team. Start registers it in the static slot for its team, finds
 * the flag of the other team, records its home pose and tints it. On the server an enemy touch
 * takes it, and an own-team touch returns it if it is away from home. If it is at home, an
 * own-team touch by a carrier scores on the other flag. Outside game mode 1 the flag is parked far
 * off the map.
 */
using UnityEngine;

public class Flag : MonoBehaviour {
	public int cmd = TEAM.RED;

	private Vector3 defPos;
	private Quaternion defRot;

	public static Flag f_cmd1;
	public static Flag f_cmd2;

	private Flag otherFlag;

	/// <summary>
	/// Compares the current position with the home position, so a flag parked off-map outside mode
	/// 1 also reports true.
	/// </summary>
	public bool IsTaken() {
		if(defPos != transform.position)
			return true;
		return false;
	}

	// Use this for initialization
	void Start () {
		if(cmd == TEAM.RED) f_cmd1 = this;
		if(cmd == TEAM.BLUE) f_cmd2 = this;

		// If more than one flag has another team, the last one found wins.
		foreach(var flag in FindObjectsOfType<Flag>()) {
			if(flag.cmd != cmd)
				otherFlag = flag;
		}

		defPos = transform.position;
		defRot = transform.rotation;
		if(cmd == TEAM.RED) foreach(var ren in GetComponentsInChildren<Renderer>()) ren.material.color = new Color(1,0,0);
		if(cmd == TEAM.BLUE) foreach(var ren in GetComponentsInChildren<Renderer>()) ren.material.color = new Color(0,0,1);
		// defPos is recorded before this move, so the home pose stays the real spawn.
		if(ServerSetting.gameMode != 1) {
			transform.position = new Vector3(10000,10000,10000);
		}
	}

	public static Flag MyFlag(int cmd) {
		if(cmd == TEAM.RED)
			return f_cmd1;
		else return f_cmd2;
	}

	public static Flag OtherFlag(int cmd) {
		if(cmd == TEAM.RED)
			return f_cmd2;
		else return f_cmd1;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider c) {
		if(Network.isServer) {
			MoveChar mc = c.GetComponent<MoveChar>();
			if(mc != null ) {
				// Enemy touches stop after TakenBy, because the two checks below need the
				// toucher's own team.
				if(mc.current_cmd != cmd) {
					TakenBy(mc);
				}
				if(mc.current_cmd == cmd && transform.position != defPos) {
					ReturnBy(mc);
				}
				else if(mc.current_cmd == cmd && transform.position == defPos && mc.Take_flag)
				{
					// Scoring runs on the enemy flag: its CaptureBy clears Take_flag, sends that
					// flag home and credits mc's team.
					otherFlag.CaptureBy(mc);
				}
			}
		}
	}

	[RPC]
	void SetPosition(Vector3 v) {
		transform.position = v;
	}

	[RPC]
	void BrokePosition(Vector3 v) {
		transform.position = v;
		foreach(var ren in GetComponentsInChildren<Renderer>()) ren.enabled = true;
	}

	void TakenBy(MoveChar mc) {
		mc.Take_flag = true;
		// Hides the flag by parking it far off-map through a buffered RPC, so peers that join
		// later also see it gone. The renderers are disabled only on the server.
		GetComponent<NetworkView>().RPC("SetPosition",RPCMode.AllBuffered, new Vector3(10000,10000,10000));
		foreach(var ren in GetComponentsInChildren<Renderer>()) ren.enabled = false;
		DZChat.inst.SendSysMessage(mc.charName + " take the flag!");
	}

	void ReturnBy(MoveChar mc) {
		GetComponent<NetworkView>().RPC("SetPosition",RPCMode.AllBuffered, defPos);
		DZChat.inst.SendSysMessage(mc.charName + " return flag!");
		foreach(var ren in GetComponentsInChildren<Renderer>()) ren.enabled = true;
	}

	public void CaptureBy(MoveChar mc) {
		mc.Take_flag = false;
		GetComponent<NetworkView>().RPC("SetPosition",RPCMode.AllBuffered, defPos);
		// Any team value other than RED counts for blue.
		if(mc.current_cmd == TEAM.RED) ShowScore.redCmd++;
		else ShowScore.blueCmd++;
		// Pushed right after the increment so clients see the new totals.
		MapSettings.inst.SendScore();
		DZChat.inst.SendSysMessage(mc.charName + " capture the flag!");
		foreach(var ren in GetComponentsInChildren<Renderer>()) ren.enabled = true;
	}
}
