using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The tests' way into the game: from the menu, as a user plays it.</summary>
static class Play
{
	/// <summary>Hosts a match from the menu and joins a team; returns the player's character.</summary>
	public static MoveChar Match(int mode = 1, int team = 1, string minutes = "10", string players = "1")
	{
		Program.OpenMenu();
		Program.Host(mode, 0, minutes, players);
		Program.PickTeam(team);
		return Mine();
	}

	/// <summary>A match with no bots, the player parked out of everyone's sight.</summary>
	public static MoveChar Alone(int mode = 1)
	{
		var me = Match(mode, mode == 3 ? 0 : 1);
		me.transform.position = new Vector3(0, 0, -500);
		return me;
	}

	public static MoveChar Mine()
	{
		return Object.FindObjectsOfType<MoveChar>().FirstOrDefault(c => c.GetComponent<NetworkView>().isMine && !c.GetComponent<BotChar>());
	}

	/// <summary>A bot of that team at that place, spawned as Respawn spawns one.</summary>
	public static MoveChar Bot(int team, Vector3 position)
	{
		BotChar.next_cmd = team;
		var bot = (Transform)Network.Instantiate(Respawn.inst.char_pref, position, Quaternion.identity, 1);
		bot.gameObject.AddComponent<BotChar>();
		Engine.Step();
		return bot.GetComponent<MoveChar>();
	}

	/// <summary>A remote player's character, as its instantiation and its SetPlayer would arrive here.</summary>
	public static MoveChar Remote(NetworkPlayer player, int team, Vector3 position)
	{
		var view = ((Transform)Object.Instantiate(Respawn.inst.char_pref, position, Quaternion.identity)).GetComponent<NetworkView>();
		view.viewID = new NetworkViewID(player);
		view.RPC("SetPlayer", RPCMode.All, player, "Bob", team);
		Engine.Step();
		return view.GetComponent<MoveChar>();
	}

	/// <summary>From the menu's server list panel, types the address into "IP" and clicks connect.</summary>
	public static void Join(string ip)
	{
		Program.OpenMenu();
		Engine.Send(ServerSetting.inst, "ShowListPanel");
		var connect = Object.FindObjectOfType<ConnectToLocal>();
		connect.transform.parent.Find("IP").GetComponent<UnityEngine.UI.InputField>().text = ip;
		Engine.Send(connect, "Click");
	}

	public static string Chat()
	{
		return GameObject.Find("OutText").GetComponent<UnityEngine.UI.Text>().text;
	}
}
