/*
 * Holds the host's lobby settings and starts a server from them. Awake disconnects any network
 * session, then seeds missing or too-small player preferences: game mode 1, a ten-minute limit,
 * ten players, and at least one minute and two players. It copies these into the input fields and
 * game-mode toggles. The toggles feed SetGameMode, and OnPressStart parses the fields, saves them
 * back, converts minutes to seconds for MapSettings and initializes the server on the fixed port.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerSetting : MonoBehaviour {
    public static ServerSetting inst;
	/// <summary>
	/// Passed to MasterServer.RequestHostList, so the server list is filtered by this exact string.
	/// </summary>
	public const string gameType = "Death Shooter DorviBex v0.35";
	public const int port = 22222;

    public static bool vr_mode = true;

    public Transform ServerPanel;
    public Transform ListPanel;

    public static string serverName = "DeathTest1";
    public static string playerName = "Player1";
    public static int map_index=0;
    public static int max_players_count=10;
    public static int gameMode=1;
    public static bool dedicate = false;

    public InputField time_limit;
    public InputField players_limit;

    public Toggle captureTheFlagGM;
    public Toggle teamdeathMathGM;
    public Toggle deathMathGM;

	// Use this for initialization
	void Awake () {
        inst = this;
        Application.runInBackground = true;
        Network.Disconnect();

        // A stored 0 is read as unset, since GetInt returns 0 for a missing key.
        if (PlayerPrefs.GetInt("gameMode") == 0)
        {
            PlayerPrefs.SetInt("gameMode", 1);
        }
        if (PlayerPrefs.GetInt("timeLimit") == 0)
        {
            PlayerPrefs.SetInt("timeLimit", 10);
        }
        if (PlayerPrefs.GetInt("maxPlayers") == 0)
        {
            PlayerPrefs.SetInt("maxPlayers", 10);
        }

        // These clamps run after the defaults, so a negative stored value becomes 1 minute or 2
        // players.
        if (PlayerPrefs.GetInt("timeLimit") < 1)
        {
            PlayerPrefs.SetInt("timeLimit", 1);
        }
        if (PlayerPrefs.GetInt("maxPlayers") < 2)
        {
            PlayerPrefs.SetInt("maxPlayers", 2);
        }

        gameMode = PlayerPrefs.GetInt("gameMode");
        time_limit.text = "" + PlayerPrefs.GetInt("timeLimit");
        players_limit.text = "" + PlayerPrefs.GetInt("maxPlayers");

        if (gameMode == 1) {
			deathMathGM.isOn = false;
			teamdeathMathGM.isOn = false;
			captureTheFlagGM.isOn = true;
		}
		if (gameMode == 2) {
			deathMathGM.isOn = false;
			teamdeathMathGM.isOn = true;
			captureTheFlagGM.isOn = false;
		}
		if (gameMode == 3) {
			deathMathGM.isOn = true;
			teamdeathMathGM.isOn = false;
			captureTheFlagGM.isOn = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// When several toggles are on, the later checks win, so death match overrides team death match
	/// and capture the flag.
	/// </summary>
	public void SetGameMode(){
		if (captureTheFlagGM.isOn) {
			gameMode=1;
		}
		if (teamdeathMathGM.isOn) {
			gameMode=2;
		}
		if (deathMathGM.isOn) {
			gameMode=3;
		}
	}
	public void ShowPanel(){
		ServerPanel.gameObject.SetActive (true);
		MapSettings.hd = null;
	}
	public void HidePanel(){
		ServerPanel.gameObject.SetActive (false);
	}

    public void ShowListPanel()
    {
        ListPanel.gameObject.SetActive(true);
        ListPanel.GetComponent<ServersList>().GetList();
    }

    public void HideListPanel()
    {
        ListPanel.gameObject.SetActive(false);
    }

	public void OnPressStart(){
        max_players_count = int.Parse(players_limit.text);
		// Minutes entered become seconds, so 10 gives 600; int.Parse throws on non-numeric text
		// before the server is started.
		MapSettings.time_limit = int.Parse (time_limit.text)*60;
        PlayerPrefs.SetInt("maxPlayers", max_players_count);
        PlayerPrefs.SetInt("timeLimit", (int)(MapSettings.time_limit/60));
        PlayerPrefs.SetInt("gameMode", gameMode);
        Network.InitializeServer (max_players_count, port, true);
        MainMenu.Instance.PlayButton();
	}
}
