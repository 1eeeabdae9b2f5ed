/*
 * Covers the parts of a match around the fighting: chat, scoreboard, HUD, spectator camera,
 * networking, trial limit, ads and the test server. Each test builds its match through Play and
 * advances the Engine clock. It then reads UI text, network messages recorded in Network.sent, or
 * static counters. Ad counters and other statics carry over between tests.
 */
using System.Linq;
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class SystemTests
{
	/// <summary>
	/// Reads the Text of a named direct child of the given component's transform.
	/// </summary>
	static string Text(Component parent, string child) { return parent.transform.Find(child).GetComponent<Text>().text; }

	[Fact]
	public void ChatSendsNamedLinesAndShowsTheLastFourNewestFirst()
	{
		Play.Alone();
		var field = Object.FindObjectOfType<InputField>();
		Input.SetKey(KeyCode.Return, true);
		Engine.Step();
		Assert.True(field.isFocused);
		Network.AddPlayer();
		Assert.Equal("new player connected...\n", Play.Chat());
		foreach (var text in new[] { "a", "b", "c", "d" }) {
			field.text = text;
			Engine.Send(Object.FindObjectOfType<DZChat>(), "OnEnterMessage");
		}
		Assert.Equal(("", "Player1: d\nPlayer1: c\nPlayer1: b\nPlayer1: a\n"), (field.text, Play.Chat()));
	}

	[Fact]
	public void TheScoreboardListsPlayersByTeamAndTheTeamScores()
	{
		Play.Alone();
		var bob = Network.AddPlayer();
		Play.Remote(bob, 2, Vector3.zero);
		// AddScore gives Bob a score of 1. Setting redCmd to 2 before the second SendScore is
		// expected to show "2" for red and "0" for blue. The first list holds team 1 and the
		// second team 2, whose names are blue.
		PlayerList.inst.AddScore(bob);
		Object.FindObjectOfType<MapSettings>().SendScore();
		ShowScore.redCmd = 2;
		Object.FindObjectOfType<MapSettings>().SendScore();
		Engine.Run(1.1f);
		var lists = Object.FindObjectsOfType<ShowPlayerList>();
		Assert.Equal(("Player1\n", "0\n", "0\n"), (Text(lists[0], "Names"), Text(lists[0], "Score"), Text(lists[0], "Death")));
		Assert.Equal(("Bob\n", "1\n", "0\n"), (Text(lists[1], "Names"), Text(lists[1], "Score"), Text(lists[1], "Death")));
		Assert.Equal(1, lists[1].transform.Find("Names").GetComponent<Text>().color.b);
		Assert.Contains(Network.sent, s => s.name == "SetScore" && s.args.Length == 3);
		var score = Object.FindObjectOfType<ShowScore>();
		Assert.Equal(("2", "0"), (Text(score.transform.Find("red"), "Text"), Text(score.transform.Find("blue"), "Text")));

		// A deathmatch shows a single list, and every flag is expected at x 10000.
		Play.Alone(3);
		Engine.Run(1.1f);
		Assert.Equal("Player1\n", Text(Object.FindObjectsOfType<ShowPlayerList>().Single(), "Names"));
		Assert.All(Object.FindObjectsOfType<Flag>(), f => Assert.Equal(10000, f.transform.position.x));
	}

	[Fact]
	public void TheHudShowsHealthAmmoFpsAxesAndTheCrosshair()
	{
		var me = Play.Alone();
		Play.Bot(1, me.transform.position + new Vector3(0, 0, 20));
		me.GetComponent<NetworkView>().RPC("SetHealth", RPCMode.All, 40f);
		// The debug readout shows "Test Y" at -1 as V=1. Health of 40 gives a health bar scale of
		// 0.4.
		Input.SetAxis("Test Y", -1);
		Engine.Step();
		Assert.Equal("V=1    H=0", Object.FindObjectOfType<DebugJoyStick>().GetComponent<Text>().text);
		Input.SetAxis("Test Y", 0);
		Engine.Run(1.1f);
		Assert.Equal(0.4f, Object.FindObjectOfType<ShowHealth>().transform.localScale.x);
		Assert.Equal("20/10000", Object.FindObjectOfType<ShowPatrons>().GetComponent<Text>().text);
		Assert.Matches("^FPS=(49|50)$", GameObject.Find("Fps").GetComponent<GUIText>().text);
		var pricel = me.GetGun().transform.Find("pricel");
		float distance = pricel.localPosition.z;
		Assert.InRange(distance, 17, 19.7f);
		// The crosshair's scale is distance / 30 * 0.15. For example, at a distance of 18 this
		// gives 0.09. It names the bot in sight and colours it redAlpha02.
		Assert.Equal((distance / 30 * 0.15f, 2f), (pricel.localScale.x, pricel.GetChild(0).localScale.x));
		Assert.Equal(("BOT", PlayerList.redAlpha02), (pricel.GetComponent<TextMesh>().text, pricel.GetComponent<TextMesh>().color));
		Engine.Send(pricel.GetComponent<Pricel>(), "SetChildScale", 3f);
		Assert.Equal(3, pricel.GetChild(0).localScale.y);
		// Reloading level 0 must leave exactly one Fps object.
		Application.LoadLevel(0);
		Engine.Run(0.1f);
		Assert.Single(Object.FindObjectsOfType<Fps>());
	}

	[Fact]
	public void TheSpectatorCameraOrbitsAFighterAndGivesWayToMoreCameras()
	{
		Program.OpenMenu();
		ServerSetting.max_players_count = 3;
		Engine.Run(12);
		var camera = Object.FindObjectOfType<LevelCamera>().transform;
		float yaw = camera.eulerAngles.y;
		Engine.Run(1);
		// The menu camera turns 5 degrees a second and sits 1.5 above and 3 behind its target.
		Assert.Equal((yaw + 5) % 360, camera.eulerAngles.y, 1);
		Assert.Equal(LevelCamera.target_pos + Vector3.up * 1.5f - camera.forward * 3, camera.position);
		var target = Object.FindObjectsOfType<Life>().Single(l => Vector3.Distance(l.transform.position, LevelCamera.target_pos) < 0.2f);
		var lost = target.transform.position;
		// After its target is destroyed, the camera keeps the old position for 6.5 s. About a
		// second later it moves to another living character.
		Object.Destroy(target.gameObject);
		Engine.Run(6.5f);
		Assert.Equal(lost, LevelCamera.target_pos);
		Engine.Run(1);
		Assert.Contains(Object.FindObjectsOfType<Life>(), l => l.transform.position == LevelCamera.target_pos);
		var other = new GameObject("Eye", typeof(Camera)).GetComponent<Camera>();
		Engine.Run(0.04f);
		// An enabled second camera turns off this camera and its listener within 0.04 s. Disabling
		// it turns this camera back on.
		Assert.Equal((false, false), (camera.GetComponent<Camera>().enabled, camera.GetComponent<AudioListener>().enabled));
		other.enabled = false;
		Engine.Step();
		Assert.True(camera.GetComponent<Camera>().enabled);
	}

	[Fact]
	public void ARemotePlayerWhosePositionStopsComingIsDroppedWithItsCharacterAndFlag()
	{
		var me = Play.Alone();
		var bob = Network.AddPlayer();
		// A new player is expected to be sent exactly these three Syncronization RPCs, in this
		// order.
		Assert.Equal(new[] { "SyncronizationPos", "SyncronizationVel", "SyncronizationYRot" }, Network.sent.Select(s => s.name).Where(n => n.StartsWith("Syncronization")));
		var other = Play.Remote(bob, 2, new Vector3(3, 0, 3));
		other.Take_flag = true;
		// With no position updates from the remote player, it remains at 9.5 s and is gone at 10.1
		// s. The flag it carried drops where it stood.
		Engine.Run(9.5f);
		Assert.True(other && PlayerList.inst.GetCmdList(2).Any());
		Engine.Run(0.6f);
		Assert.False(other);
		Assert.Equal((0, 0), (Network.connections.Length, PlayerList.inst.GetCmdList(2).Count));
		Assert.Equal(new Vector3(3, 0, 3), Flag.MyFlag(1).transform.position);
		Assert.StartsWith("player disconnected\n", Play.Chat());
	}

	[Fact]
	public void TheBoxIsSpawnedOnTheServerAndSentEachSecondAndSoonAfterACollision()
	{
		var me = Play.Alone();
		Network.AddPlayer();
		var box = Object.FindObjectOfType<NetBox>();
		Assert.Null(Object.FindObjectOfType<InitNetBox>());
		Network.sent.Clear();
		Engine.Run(5);
		// Four or five SendData messages in five seconds fit one per second. The loop steps until
		// a send has just happened, so the collision check starts right after one.
		Assert.InRange(Network.sent.Count(s => s.name == "SendData"), 4, 5);
		while (Network.sent.Last().name != "SendData")
			Engine.Step();
		Network.sent.Clear();
		me.transform.position = box.transform.position;
		Engine.Run(0.1f);
		Assert.Contains(Network.sent, s => s.name == "SendData" && (Vector3)s.args[0] == box.transform.position);
	}

	[Fact]
	public void AClientThatLosesItsServerSaysConnectionErrorAndStops()
	{
		Play.Join("10.0.0.9");
		Engine.Run(3);
		Assert.True(Network.isClient && !Respawn.is_start);
		// Closing the connection is expected to end the match and to print "connection error..."
		// at once.
		Network.CloseConnection(Network.connections[0], true);
		Assert.Equal(("connection error...\n", true, false), (Play.Chat(), MapSettings.is_end, Network.isClient));
	}

	[Fact]
	public void TheAnimatorsFollowOthersMovesAndOwnShots()
	{
		var me = Play.Alone();
		var other = Play.Remote(Network.AddPlayer(), 2, Vector3.zero).GetComponent<Animator>();
		other.GetComponent<NetworkView>().RPC("SyncronizationVel", RPCMode.All, new Vector3(3, 2, 4));
		Input.SetAxis("Vertical", 1);
		Input.SetButton("Fire1", true);
		Engine.Run(0.1f);
		Assert.Equal((true, true, false), (other.GetBool("run"), other.GetBool("jump"), other.GetBool("str_left")));
		// A remote velocity of (3, 2, 4) sets run and jump. Layer 2 is expected to weigh 3/7, and
		// layer 1 to weigh 0.8.
		Assert.Equal((0.8f, 3 / 7f, 0f), (other.GetLayerWeight(1), other.GetLayerWeight(2), other.GetLayerWeight(4)));
		var mine = me.GetComponent<Animator>();
		Assert.Equal((false, true, false, 0f), (mine.GetBool("run"), mine.GetBool("shoot"), mine.GetBool("shoot_big"), mine.GetLayerWeight(5)));
		me.GetComponent<NetworkView>().RPC("SetGun", RPCMode.All, 3);
		Engine.Run(0.2f);
		Input.SetButton("Fire2", true);
		Engine.Step();
		Assert.True(mine.GetBool("shoot_big") && mine.GetBool("reload"));
	}

	[Fact]
	public void TheTrialLimitShowsItsPanelAndDisconnectsAfterTwoMinutes()
	{
		Play.Alone();
		var limit = Object.FindObjectOfType<GameLimit>();
		// The checks fall on either side of 118 s of running. The server is shut down and the
		// panel shown then, while limit_seconds reads 120.
		Engine.Run(117.8f);
		Assert.True(Network.isServer && !limit.child.gameObject.activeSelf);
		Engine.Run(0.2f);
		Assert.True(!Network.isServer && limit.child.gameObject.activeSelf && limit.limit_seconds == 120);
	}

	/// <summary>
	/// Adds up the interstitials shown by all four ad networks.
	/// </summary>
	static int Interstitials() { return Chartboost.shown + Advertisement.shown + AdBuddizBinding.shown + InterstitialAd.shownCount; }

	[Fact]
	public void AdsShowABannerAndAtMostOneInterstitialEveryTwoSecondsFromEachNetworkInTurn()
	{
		Program.OpenMenu();
		var ads = AdsManager.Instance;
		Engine.AddLevel("Levels", () => { });
		Application.LoadLevel(2);
		Engine.Step();
		// Loading level 2 shows a bottom banner and one Chartboost ad, and keeps the same
		// AdsManager. The interstitial requested right away adds nothing, since the total is still
		// 1.
		Assert.Equal((AdPosition.Bottom, 1, true), (BannerView.shown.position, Chartboost.shown, AdsManager.Instance == ads));
		ads.ShowInterstitial();
		Assert.Equal(1, Interstitials());
		for (int i = 0; i < 3; i++) {
			Engine.Run(2.1f);
			ads.ShowInterstitial();
		}
		// Three requests 2.1 s apart are expected to go to the other three networks in turn, so
		// each network has shown one.
		Assert.Equal((1, 1, 1, 1), (Chartboost.shown, AdBuddizBinding.shown, InterstitialAd.shownCount, Advertisement.shown));
		Engine.Run(2.1f);
		MApplication.instance.pause = true;
		Engine.Run(2.1f);
		// Pausing after a further 2.1 s brings the total to 5. With the timer set to 3 s and
		// exitAds on, one more ad follows and the application quits.
		Assert.Equal(5, Interstitials());
		ads.showInterstitialOnTimer = true;
		ads.interstitialTime = 3;
		ads.exitAds = true;
		Engine.Run(3.1f);
		Assert.Equal((6, true), (Interstitials(), Application.quitCalled));
		MApplication.instance.pause = false;
		Program.OpenMenu();
		ads = AdsManager.Instance;
		ads.useChartboostInterstitial = false;
		ads.exitAds = true;
		// With Chartboost interstitials off, the exit ad is expected to come from Unity Ads.
		Advertisement.Initialize(ads.UnityAdsId);
		ads.ShowInterstitial();
		Assert.Equal((1, true), (Advertisement.shown, Application.quitCalled));
	}

	[Fact]
	public void TheTestServerStartsAOnePlayerServerAndSpawnsItsCharacter()
	{
		Play.Alone();
		var server = new GameObject("TestServer").AddComponent<TestServer>();
		server.char_prefab = Respawn.inst.char_pref;
		server.transform.position = new Vector3(5, 0, 5);
		Engine.Step();
		// The TestServer is expected to start a server for one connection on port 2222 and to
		// spawn a character at its own position.
		Assert.Equal((true, 1, 2222), (Network.isServer, Network.maxConnections, Network.port));
		Assert.Contains(Object.FindObjectsOfType<MoveChar>(), c => c.transform.position == new Vector3(5, 0, 5));
	}
}
