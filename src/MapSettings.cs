/*
 * Runs the match clock and round flow for a networked game. Two seconds after load, the server
 * clears its buffered RPCs and broadcasts the map and game mode, which every peer applies by
 * activating the matching child map. The server then sends End once time_limit passes, and
 * Restart, which reloads the level, ten seconds later; players who join late get the clock through
 * LimitTime. Score and timer state live in statics so UI scripts can read them.
 */
using UnityEngine;

public class MapSettings : MonoBehaviour {
	const float restartTime=10;
	public static bool is_end=false;
	public static float time_limit = 1000;
	public static HostData hd;
	/// <summary>
	/// Seconds since load, read by the timer display; reset in Start and again in MyStart.
	/// </summary>
	public static float t1=0;
	
	public static MapSettings inst;
	bool is_start = false;
	// Use this for initialization
	void Start () {
		is_end = false;
		t1 = 0;
		inst = this;
	}
	void MyStart(){
		is_end = false;
		t1 = 0;
		if(Network.isServer){
			// Removing this view's buffered RPCs before the AllBuffered call keeps joining players
			// from replaying an older map setup.
			Network.RemoveRPCs(GetComponent<NetworkView>().viewID);
			GetComponent<NetworkView>().RPC("SetServerData",RPCMode.AllBuffered,ServerSetting.map_index,ServerSetting.gameMode);
		}
		is_start = true;
	}
	public void SendScore()
	{
		GetComponent<NetworkView> ().RPC ("SetScore", RPCMode.AllBuffered, ShowScore.redCmd, ShowScore.blueCmd);
	}
	[RPC]void SetScore(int r,int b)
	{
		ShowScore.blueCmd = b;
		ShowScore.redCmd = r;
	}
	[RPC]void SetServerData(int map_index,int game_mode)
	{
        Respawn.is_start = true;
        ServerSetting.gameMode = game_mode;
		if (ServerSetting.gameMode != 1) {
			ShowScore.inst.Hide();
		}
		// map_index must be a valid child index of this object.
		transform.GetChild (map_index).gameObject.SetActive (true);

        if (Application.loadedLevelName!="Menu")
            Respawn.inst.selectCmdPanel.gameObject.SetActive(true);
	}

	// Update is called once per frame
	void Update () {
		t1 += Time.deltaTime;

		if (!is_start) {
			if (t1>2)
				MyStart();
			return;
		}

		if (t1 > time_limit && !is_end && Network.isServer) {
            GetComponent<NetworkView> ().RPC ("End", RPCMode.AllBuffered);
		}else if (t1 > time_limit + restartTime && is_end && Network.isServer) {
            GetComponent<NetworkView> ().RPC ("Restart", RPCMode.AllBuffered);
		}
	}
	void OnPlayerConnected(NetworkPlayer player) {
		GetComponent<NetworkView>().RPC("LimitTime",player,time_limit,t1);
	}
	[RPC]void LimitTime(float limit,float now)
	{
		time_limit = limit;
		t1 = now;
		// The server's clock is already running, so the local startup must not reset it.
		is_start = true;
	}
	[RPC]void End(){
        is_end = true;
        if (FindObjectOfType<DZVirtGamePad>())
            FindObjectOfType<DZVirtGamePad>().gameObject.SetActive(false);
        GameMenu.Instance.OnPause();
        int cams_count = 0;
        foreach (Camera cam in Camera.allCameras)
        {
            if(cam.enabled)
                cams_count++;
        }
        if (cams_count > 1)
        {
            foreach (Camera cam in Camera.allCameras)
            {
                if (cam.enabled)
                {
                    cam.enabled = false;
                    if(cam.GetComponent<AudioListener>())
                        cam.GetComponent<AudioListener>().enabled = false;
                }
            }
        }
	}
	[RPC]void Restart(){
        Application.LoadLevel(Application.loadedLevel);
	}
}
