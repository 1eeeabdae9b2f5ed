/*
 * Drives the game's menu scene through Program's helpers and advances time with Engine.Step or
 * Engine.Run, then checks what hosting, joining and the menu's background match leave in the
 * network, level and PlayerPrefs state. Each test begins with Program.OpenMenu. PlayerPrefs values
 * survive ReloadMenu, so tests can check what the menu reads back. MasterServer.hosts is filled by
 * hand as if other games had registered. An exception raised while hosting is read from
 * Engine.errors and does not stop the test.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class LobbyTests
{
	/// <summary>
	/// Loads level 0 again and steps once, so the menu fills its fields from PlayerPrefs before the
	/// caller reads them.
	/// </summary>
	static void ReloadMenu()
	{
		Application.LoadLevel(0);
		Engine.Step();
	}

	[Fact]
	public void HostSettingsAreRemembered()
	{
		Program.OpenMenu();
		var s = ServerSetting.inst;
		Assert.Equal(("10", "10", true, false), (s.time_limit.text, s.players_limit.text, s.captureTheFlagGM.isOn, s.deathMathGM.isOn));
		// Hosting with "7" and "4" saves those limits and the chosen mode, so the reloaded menu
		// shows deathmatch instead of capture the flag.
		Program.Host(3, 0, "7", "4");
		ReloadMenu();
		s = ServerSetting.inst;
		Assert.Equal(("7", "4", false, true), (s.time_limit.text, s.players_limit.text, s.captureTheFlagGM.isOn, s.deathMathGM.isOn));
	}

	[Fact]
	public void SavedLimitsBelowOneMinuteOrTwoPlayersAreRaised()
	{
		Program.OpenMenu();
		// Saved values out of range are raised on reload: -5 minutes becomes 1, and 1 player
		// becomes 2.
		PlayerPrefs.SetInt("timeLimit", -5);
		PlayerPrefs.SetInt("maxPlayers", 1);
		ReloadMenu();
		Assert.Equal(("1", "2"), (ServerSetting.inst.time_limit.text, ServerSetting.inst.players_limit.text));
	}

	[Fact]
	public void HostingStartsTheChosenMatchAndRegistersIt()
	{
		Program.OpenMenu();
		Program.Host(2, 1, "3", "1");
		// The typed "3" minutes reaches MapSettings as 180 seconds (3 × 60), and "1" becomes
		// maxConnections.
		Assert.Equal((1, true, 1, 22222, 180f), (Application.loadedLevel, Network.isServer, Network.maxConnections, Network.port, MapSettings.time_limit));
		Engine.Run(2.1f);
		var maps = Object.FindObjectOfType<MapSettings>().transform;
		Assert.Equal((false, true), (maps.GetChild(0).gameObject.activeSelf, maps.GetChild(1).gameObject.activeSelf));
		Assert.Null(Object.FindObjectOfType<ShowScore>());
		Assert.True(Respawn.inst.selectCmdPanel.gameObject.activeSelf);
		// Registration is not immediate: the host list is still empty at 2.1 s and holds one entry
		// 5 s later.
		Assert.Empty(MasterServer.hosts);
		Engine.Run(5);
		var host = MasterServer.hosts.Single();
		Assert.Equal((ServerSetting.gameType, "DeathTest1", "map: space station   players: 0", 22222), (host.gameType, host.gameName, host.comment, host.port));
		// Blanking the comment checks that registration repeats: within the next 100 s the comment
		// is written again.
		host.comment = "";
		Engine.Run(100);
		Assert.Equal("map: space station   players: 0", host.comment);
	}

	[Fact]
	public void AnEmptyMinutesFieldStartsNoServer()
	{
		Program.OpenMenu();
		// The empty minutes text fails to parse, so neither the level nor maxConnections changes.
		Program.Host(1, 0, "");
		Assert.IsType<FormatException>(Engine.errors.Single());
		Assert.Equal((0, 0), (Application.loadedLevel, Network.maxConnections));
	}

	[Fact]
	public void VrModeSplitsTheCamerasAndTheHeadFollowsTheGyroscope()
	{
		Program.OpenMenu();
		var toggle = Object.FindObjectOfType<VRModeToggle>();
		toggle.GetComponent<Toggle>().isOn = true;
		// The handler is sent by hand after isOn is set, and it stores 1 under VRMode.
		Engine.Send(toggle, "OnVolChange");
		Assert.Equal(1, PlayerPrefs.GetInt("VRMode"));
		Program.Host(1, 0, null, "1");
		Program.PickTeam(1);
		var me = Play.Mine();
		foreach (var eyes in new[] { Object.FindObjectOfType<LevelCamera>().GetComponentsInChildren<Camera>(), me.GetComponentsInChildren<Camera>() }) {
			// Both the level camera and the player's rig hold two eye cameras, side by side on
			// screen (rect.x 0 and 0.5) and 0.1 apart in the world.
			Assert.Equal((0f, 0.5f), (eyes[0].rect.x, eyes[1].rect.x));
			Assert.Equal(0.1f, Vector3.Distance(eyes[0].transform.position, eyes[1].transform.position), 3);
		}
		for (int i = 0; i < 2; i++, Engine.Step())
			Assert.All(Object.FindObjectOfType<LevelCamera>().GetComponentsInChildren<Camera>(), c => Assert.False(c.enabled));
		Assert.All(Object.FindObjectOfType<DZVirtGamePad>().GetComponentsInChildren<Image>(), i => Assert.Equal(0, i.color.a));
		// The gyroscope rate is in radians per second; a negative rate about y is expected to
		// raise the head's yaw by 10 degrees over 0.1 s.
		Input.gyro.rotationRate = new Vector3(0, -200 / Mathf.Rad2Deg, 0);
		float yaw = me.transform.eulerAngles.y;
		Engine.Run(0.1f);
		Assert.Equal(yaw + 10, me.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void TheServerListShowsTheHostsOfTheGameAndJoinsOne()
	{
		Program.OpenMenu();
		// Two hosts of this game's type and one of another; only the first two get buttons.
		foreach (var name in new[] { "Alpha", "Beta" })
			MasterServer.hosts.Add(new HostData { gameType = ServerSetting.gameType, gameName = name, comment = "map: space ship   players: 1", ip = new[] { "10.0.0.9" }, port = 22222 });
		MasterServer.hosts.Add(new HostData { gameType = "another game", gameName = "Gamma", ip = new[] { "10.0.0.8" } });
		Engine.Send(ServerSetting.inst, "ShowListPanel");
		Engine.Run(1.1f);
		var buttons = Object.FindObjectsOfType<ConnectionBtn>();
		Assert.Equal(new[] { "Alpha\nmap: space ship   players: 1", "Beta\nmap: space ship   players: 1" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
		// Buttons are placed 150 units apart, each below the one before.
		Assert.Equal(-150, buttons[1].GetComponent<RectTransform>().anchoredPosition3D.y - buttons[0].GetComponent<RectTransform>().anchoredPosition3D.y);
		var bar = Object.FindObjectOfType<ScrollServersList>();
		bar.GetComponent<Scrollbar>().value = 0.5f;
		Engine.Send(bar, "VolChange");
		Assert.Equal(175, ServerSetting.inst.ListPanel.Find("PanelList").GetComponent<RectTransform>().offsetMax.y);
		// Clicking Beta's button makes this peer a client, and the next step loads level 1.
		Engine.Send(buttons[1], "OnClick");
		Engine.Step();
		Assert.Equal((true, 1), (Network.isClient, Application.loadedLevel));
	}

	[Fact]
	public void WithNoHostTheListStaysEmpty()
	{
		Program.OpenMenu();
		Engine.Send(ServerSetting.inst, "ShowListPanel");
		Engine.Run(5);
		Assert.Equal(0, ServerSetting.inst.ListPanel.Find("PanelList").childCount);
	}

	[Fact]
	public void JoinByIpConnectsToTheTypedAddressOnly()
	{
		Program.OpenMenu();
		Engine.Send(ServerSetting.inst, "ShowListPanel");
		var connect = Object.FindObjectOfType<ConnectToLocal>();
		// With the IP field as the menu leaves it, a click changes nothing; only a typed address
		// connects, on port 22222.
		Engine.Send(connect, "Click");
		Engine.Step();
		Assert.Equal((true, 0), (Network.isServer, Application.loadedLevel));
		connect.transform.parent.Find("IP").GetComponent<InputField>().text = "192.168.1.20";
		Engine.Send(connect, "Click");
		Engine.Step();
		Assert.Equal((true, 22222, 1), (Network.isClient, Network.port, Application.loadedLevel));
	}

	[Fact]
	public void TheMenuRunsABackgroundMatchOfBots()
	{
		Program.OpenMenu();
		// Bots may be absent for the first 300 steps; from then on there must be between 1 and 6.
		ServerSetting.max_players_count = 6;
		int shots = 0, corpses = 0, followed = 0;
		var camera = Object.FindObjectOfType<LevelCamera>().transform;
		for (int i = 0; i < 2000; i++, Engine.Step()) {
			Assert.InRange(Object.FindObjectsOfType<BotChar>().Length, i < 300 ? 0 : 1, 6);
			shots += Object.FindObjectsOfType<VistrelObj>().Length;
			corpses += Object.FindObjectsOfType<Trup>().Length;
			// Counts steps where the camera sits 1.5 above and 3 behind some Life, within 0.2;
			// more than 1000 of the 2000 steps must pass.
			if (Object.FindObjectsOfType<Life>().Any(l => Vector3.Distance(camera.position, l.transform.position + Vector3.up * 1.5f - camera.forward * 3) < 0.2f))
				followed++;
		}
		Assert.True(Network.isServer && Network.connections.Length == 0 && shots > 0 && corpses > 0 && followed > 1000);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheMenuRemembersDeathmatchAndRunsItsBackgroundMatchToo()
	{
		Program.OpenMenu();
		// Saving gameMode 3 selects deathmatch on reload; after 6 s exactly one bot exists.
		PlayerPrefs.SetInt("gameMode", 3);
		ReloadMenu();
		Engine.Run(6);
		Assert.Equal(0, Object.FindObjectsOfType<BotChar>().Single().GetComponent<MoveChar>().current_cmd);
		Assert.Empty(Engine.errors);
	}
}
