/*
 * Drives whole matches through the menu with Play and the simulated Engine clock, then checks the
 * results that a player would see. Each test starts a fresh match with Play.Match or Play.Alone
 * and then advances time with Engine.Run or Engine.Step. Most timing checks run just short of a
 * deadline and then just past it, so a change of a tenth of a second in the game's timers fails
 * the test. The Kill helper fires four head-height shots, so any test that needs a death can get
 * one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MatchTests
{
	[Fact]
	public void APlayerSpawnsAtItsTeamsPointAndRespawnsTenSecondsAfterDeath()
	{
		// Team 2 is expected to give a character that is blue (red 0, blue 1), placed on team 2's
		// RespPoint, and listed under team 2.
		var me = Play.Match(1, 2);
		Assert.Equal((2, "Player1", 0f, 1f), (me.current_cmd, me.charName, me.GetComponent<Renderer>().material.color.r, me.GetComponent<Renderer>().material.color.b));
		Assert.Contains(Object.FindObjectsOfType<RespPoint>(), p => p.CmdID == 2 && p.transform.position == me.transform.position);
		Assert.Equal("Player1", PlayerList.inst.GetCmdList(2).Single().name);
		Assert.True(Object.FindObjectOfType<DZVirtGamePad>() && !SelectCMD.inst.gameObject.activeSelf);
		Network.Destroy(me.gameObject);
		// The 9.9 s and 0.2 s runs fall on either side of the ten-second respawn delay, so this
		// test pins that delay.
		Engine.Run(9.9f);
		Assert.Null(Play.Mine());
		Engine.Run(0.2f);
		Assert.NotNull(Play.Mine());
	}

	[Fact]
	public void DeathmatchTakesTeamZeroAndSpawnsAtAWaypoint()
	{
		// In mode 3 the chosen team is 0. The spawn is expected on an Otmetka waypoint rather than
		// on a team RespPoint.
		var me = Play.Match(3, 0);
		Assert.Equal(0, me.current_cmd);
		Assert.Contains(Object.FindObjectsOfType<Otmetka>(), o => o.transform.position == me.transform.position);
	}

	[Fact]
	public void BotsJoinTheSmallerTeamEveryThreeSecondsUpToThePlayerLimit()
	{
		// With a limit of "4" players, the host and three bots fill the match. The fourth
		// three-second run therefore adds no bot, so the expected count is Min(i, 3).
		Play.Match(1, 1, "10", "4");
		// The host is on team 1. Bots are expected to join teams 2, 2 and 1 in that order, and the
		// comparison depends on the order in which FindObjectsOfType returns them.
		var teams = new[] { 2, 2, 1 };
		for (int i = 1; i <= 4; i++) {
			Engine.Run(3);
			var bots = Object.FindObjectsOfType<BotChar>();
			Assert.Equal(System.Math.Min(i, 3), bots.Length);
			Assert.Equal(teams.Take(i), bots.Select(b => b.GetComponent<MoveChar>().current_cmd));
		}
	}

	[Fact]
	public void ABotWalksItsTeamsRouteAndACarrierTheOtherOne()
	{
		Play.Alone();
		var ring = Object.FindObjectsOfType<Otmetka>();
		// A team-2 bot starting at ring[2] is expected to reach within 13 units of ring[1] in two
		// seconds. Once Take_flag is set, the same start should lead it to ring[3].
		var bot = Play.Bot(2, ring[2].transform.position);
		Engine.Run(2);
		Assert.True(Vector3.Distance(bot.transform.position, ring[1].transform.position) < 13);
		bot.Take_flag = true;
		bot.transform.position = ring[2].transform.position;
		Engine.Run(2);
		Assert.True(Vector3.Distance(bot.transform.position, ring[3].transform.position) < 13);
	}

	[Fact]
	public void ABotWithItsWaypointStraightBehindTurnsAround()
	{
		Play.Alone();
		// Builds a single trigger waypoint at z 300 whose only team-2 successor, a copy of it,
		// sits at z 290. That successor lies straight behind a bot facing +z.
		var here = new GameObject("Otmetka", typeof(SphereCollider), typeof(Otmetka)).GetComponent<Otmetka>();
		here.GetComponent<SphereCollider>().isTrigger = true;
		here.transform.position = new Vector3(0, 0, 300);
		here.posible_way_cmd_2 = new[] { (Otmetka)Object.Instantiate(here) };
		here.posible_way_cmd_2[0].transform.position = new Vector3(0, 0, 290);
		var bot = Play.Bot(2, here.transform.position);
		Engine.Run(0.4f);
		// A turn of 180 degrees must give full stick deflection (|Mouse_x| of 100) and must not
		// produce a NaN rotation.
		Assert.Equal(100, System.Math.Abs(bot.GetComponent<BotChar>().Mouse_x));
		Assert.False(float.IsNaN(bot.transform.rotation.w));
	}

	[Fact]
	public void ABotStandsToAimAtAVisibleEnemyAndFires()
	{
		Play.Alone();
		var at = Object.FindObjectsOfType<Otmetka>()[2].transform.position;
		var bot = Play.Bot(2, at);
		// The enemy stands 12 units along -x. Within a second the bot should stop moving and face
		// it (dot product above 0.9), and within two more seconds its shots should have cost the
		// enemy health.
		var enemy = Play.Bot(1, at - new Vector3(12, 0, 0));
		Engine.Run(1);
		Assert.Equal(Vector3.zero, bot.GetComponent<Rigidbody>().velocity);
		Assert.True(Vector3.Dot(bot.transform.forward, (enemy.transform.position - at).normalized) > 0.9f);
		Engine.Run(2);
		Assert.True(enemy.GetComponent<Life>().Cur_lifes < 100);
	}

	[Fact]
	public void ABotHeadsForAFlagWithinTenUnits()
	{
		Play.Alone();
		// The waypoint ring[0] lies within ten units of a flag, so two seconds of running are
		// expected to give the bot the flag.
		var bot = Play.Bot(2, Object.FindObjectsOfType<Otmetka>()[0].transform.position);
		Engine.Run(2);
		Assert.True(bot.Take_flag);
	}

	[Fact]
	public void OnAPhoneTheStickMovesThePadTurnsADoubleTapJumpsAndTheButtonsWorkTheGun()
	{
		var me = Play.Alone();
		var body = me.GetComponent<Rigidbody>();
		Input.SetAxis("Vertical", 1);
		Engine.Run(0.1f);
		// Full Vertical input is expected to give a speed of exactly 5 along forward. A touch at
		// (230, 150) acts as the stick and gives 5 along right.
		Assert.Equal(me.transform.forward * 5, body.velocity);
		Input.SetAxis("Vertical", 0);
		Input.touches = new[] { new Touch { position = new Vector2(230, 150), fingerId = 3 } };
		Engine.Run(0.1f);
		Assert.Equal(me.transform.right * 5, body.velocity);
		Input.touches = new Touch[0];
		Input.SetAxis("Test X", 1);
		Input.SetAxis("Test Y", -1);
		float yaw = me.transform.eulerAngles.y;
		Engine.Run(1);
		// "Test X" at 1 for one second turns the character 75 degrees. "Test Y" at -1 tilts the
		// spine to 15.
		Assert.Equal(yaw + 75, me.transform.eulerAngles.y, 1);
		Assert.Equal(15, me.GetComponentInChildren<SpineControlV>().angle);
		Input.SetAxis("Test X", 0);

		var pad = Object.FindObjectOfType<UITouchPad>();
		Engine.Run(4);
		pad.OnClick();
		pad.OnClick();
		Engine.Step();
		Input.SetButton("Jump", true);
		Engine.Step();
		// Two pad clicks and then Jump give an upward speed of 5. After a sphere collider is
		// placed 0.4 below the character, pressing Jump again is expected to give 10.
		Assert.Equal(5, body.velocity.y);
		var ground = new GameObject("Ground", typeof(SphereCollider));
		ground.transform.position = me.transform.position - new Vector3(0, 0.4f, 0);
		Input.SetButton("Jump", false);
		Engine.Step();
		Input.SetButton("Jump", true);
		Engine.Step();
		Assert.Equal(10, body.velocity.y);

		var gun = me.GetGun();
		Input.SetButton("Fire1", true);
		Engine.Run(0.5f);
		// Holding Fire1 for 0.5 s is expected to leave 15 rounds in the magazine. The second check
		// shows that releasing the button stops fire.
		Assert.Equal(15, gun.MagazineCur);
		Input.SetButton("Fire1", false);
		Engine.Run(0.5f);
		Assert.Equal(15, gun.MagazineCur);
		Input.SetButton("Fire2", true);
		Engine.Step();
		Assert.True(gun.isReloading);
		// After gun 3 is set, Fire3 is expected to switch the gun so that Cur_gun_type reads 1.
		me.GetComponent<NetworkView>().RPC("SetGun", RPCMode.All, 3);
		Input.SetButton("Fire3", true);
		Engine.Step();
		Assert.Equal(1, me.Cur_gun_type);
	}

	[Fact]
	public void OnADesktopTheMouseTurnsSpaceJumpsAndTheCursorLocksUnlessPaused()
	{
		var me = Play.Alone();
		// Setting a Windows platform switches from the touch path to mouse and keyboard. "Mouse X"
		// at 1 for 0.2 s turns the character 25 degrees and locks the cursor.
		Application.platform = RuntimePlatform.WindowsPlayer;
		Input.SetAxis("Mouse X", 1);
		float yaw = me.transform.eulerAngles.y;
		Engine.Run(0.2f);
		Assert.Equal(yaw + 25, me.transform.eulerAngles.y, 1);
		Assert.Equal((false, CursorLockMode.Locked), (Cursor.visible, Cursor.lockState));
		Engine.Run(5);
		int presses = 0;
		// aBtnDown must fire exactly once while Space, mouse button 0 and Fire1 are all held. This
		// separates a jump from a shot.
		DZVirtGamePad.inst.aBtnDown += () => presses++;
		Input.SetKey(KeyCode.Space, true);
		Input.SetMouseButton(0, true);
		Input.SetButton("Fire1", true);
		Engine.Run(0.2f);
		Assert.Equal(5, me.GetComponent<Rigidbody>().velocity.y);
		Assert.True(me.GetGun().MagazineCur < 20 && presses == 1);
		GameMenu.Instance.OnPause();
		Engine.Step();
		Assert.True(Cursor.visible);
	}

	[Fact]
	public void TheGunFiresAtItsIntervalSpreadsAndReloadsAnEmptyMagazine()
	{
		var me = Play.Alone();
		var gun = me.GetGun();
		var sight = gun.transform.Find("pricel").GetChild(0);
		// The shot's "Sound" object is expected to take the MSound volume of 0.5. The volume is
		// set back to 1 at the end because engine state carries over between tests.
		MSound.volume = 0.5f;
		Input.SetButton("Fire1", true);
		Engine.Run(0.3f);
		var shot = Object.FindObjectOfType<VistrelObj>().transform;
		var sound = GameObject.Find("Sound").GetComponent<AudioSource>();
		Assert.Equal((0.5f, true), (sound.volume, sound.isPlaying));
		Vector3 from = shot.position;
		Engine.Step();
		// A shot moves 2 units along its forward direction each step, and firing widens the sight
		// child beyond a scale of 2.
		Assert.Equal(from + shot.forward * 2, shot.position);
		Assert.True(sight.localScale.x > 2);
		Engine.Run(2.2f);
		// About 2.5 s of holding fire empties the 20-round magazine and starts a reload. Two
		// seconds later the magazine is full again and 9980 of the 10000 rounds remain, and by
		// then the shot object is gone.
		Assert.True(gun.isReloading && gun.MagazineCur == 0);
		Engine.Run(2);
		Assert.Equal((20, 9980), (gun.MagazineCur, gun.PatronsCount));
		Assert.False(shot);
		MSound.volume = 1;
	}

	[Fact]
	public void AHitCostsTenTwentyOrThirtyByItsHeightAndOnlyEnemiesOutsideDeathmatch()
	{
		var me = Play.Alone();
		var enemy = Play.Bot(2, new Vector3(0, 0, 200)).GetComponent<Life>();
		var friend = Play.Bot(1, new Vector3(0, 0, 100)).GetComponent<Life>();
		// Each pair is a shot height above the target's feet and the damage expected from it. The
		// same shot at a team-1 friend must leave the friend at 100, and the enemy is healed back
		// to 100 before the next height.
		foreach (var (height, cost) in new[] { (0.5f, 10), (1.2f, 20), (1.9f, 30) }) {
			me.DoVistrel(enemy.transform.position + new Vector3(0, height, -3), Quaternion.identity);
			me.DoVistrel(friend.transform.position + new Vector3(0, height, -3), Quaternion.identity);
			Engine.Run(0.1f);
			Assert.Equal((100f - cost, 100f), (enemy.Cur_lifes, friend.Cur_lifes));
			enemy.GetComponent<NetworkView>().RPC("SetHealth", RPCMode.All, 100f);
		}
		// In mode 3 the team-0 bot is hittable, and a low shot costs 10.
		me = Play.Alone(3);
		var anyone = Play.Bot(0, new Vector3(0, 0, 200)).GetComponent<Life>();
		me.DoVistrel(anyone.transform.position + new Vector3(0, 0.5f, -3), Quaternion.identity);
		Engine.Run(0.1f);
		Assert.Equal(90, anyone.Cur_lifes);
	}

	/// <summary>
	/// Fires four shots at a height of 1.9, which costs 30 each, for 120 damage in all. That is
	/// enough to take a 100-health character to zero.
	/// </summary>
	static void Kill(MoveChar killer, MoveChar victim)
	{
		for (int i = 0; i < 4; i++) {
			killer.DoVistrel(victim.transform.position + new Vector3(0, 1.9f, -3), Quaternion.identity);
			Engine.Run(0.1f);
		}
	}

	[Fact]
	public void AtZeroLifeTheVictimLeavesACorpseScoresAndAChatLine()
	{
		var me = Play.Alone();
		var enemy = Play.Bot(2, new Vector3(0, 0, 200));
		enemy.Take_flag = true;
		Kill(me, enemy);
		Assert.False(enemy);
		var corpse = Object.FindObjectOfType<Trup>();
		// The corpse stays where the victim fell and is tinted blue for team 2. The flag the
		// victim carried drops at the same spot.
		Assert.Equal((new Vector3(0, 0, 200), 1f), (corpse.transform.position, corpse.GetComponent<Renderer>().material.color.b));
		Assert.Equal(new Vector3(0, 0, 200), Flag.MyFlag(1).transform.position);
		Assert.Equal("Player1 --> BOT\n", Play.Chat());
		// A kill between two bots adds no chat line. The chat lists the newest line first, and the
		// host ends with one kill and one death.
		Kill(Play.Bot(2, new Vector3(0, 0, 150)), Play.Bot(1, new Vector3(0, 0, 160)));
		Kill(Play.Bot(2, new Vector3(0, 0, -600)), me);
		Assert.Equal("BOT --> Player1\nPlayer1 --> BOT\n", Play.Chat());
		var score = PlayerList.inst.GetCmdList(1).Single();
		Assert.Equal((1, 1), (score.score, score.death));
		Engine.Run(5);
		Assert.False(corpse);
	}

	[Fact]
	public void AidHealsFiftyUpToTheMaximumAndIsBackAfterTwentySeconds()
	{
		var me = Play.Alone();
		var life = me.GetComponent<Life>();
		var aid = Object.FindObjectOfType<Aid>();
		var model = aid.transform.GetChild(0).gameObject;
		// Healing is expected to go from 30 to 80, then from 80 to 100 at the cap. The third
		// touch, at full health, leaves the kit visible. A used kit stays hidden for 19.9 s and is
		// back by 20.1 s.
		for (int i = 0; i < 3; i++) {
			if (i == 0)
				me.GetComponent<NetworkView>().RPC("SetHealth", RPCMode.All, 30f);
			me.transform.position = aid.transform.position;
			Engine.Step();
			Assert.Equal((new[] { 80f, 100f, 100f }[i], i == 2), (life.Cur_lifes, model.activeSelf));
			me.transform.position = Vector3.zero;
			Engine.Run(19.9f);
			Assert.Equal(i == 2, model.activeSelf);
			Engine.Run(0.2f);
		}
	}

	[Fact]
	public void APlasmoganGivesAGunNotOwnedAndIsBackAfterThirtySeconds()
	{
		var me = Play.Alone();
		// Picking up the gunType 2 pickup gives gun 2 with a fire interval of 0.5 and hides the
		// model for 30 s. Touching it again while owning that gun leaves the model visible.
		var sniper = Object.FindObjectsOfType<Plasmogan>().Single(p => p.gunType == 2);
		var model = sniper.transform.GetChild(0).gameObject;
		me.transform.position = sniper.transform.position;
		Engine.Step();
		Assert.Equal((2, 0.5f, false), (me.Cur_gun_type, me.GetGun().interval, model.activeSelf));
		me.transform.position = Vector3.zero;
		Engine.Run(29.9f);
		Assert.False(model.activeSelf);
		Engine.Run(0.2f);
		me.transform.position = sniper.transform.position;
		Engine.Step();
		Assert.True(model.activeSelf);
	}

	[Fact]
	public void APlayerTakesReturnsAndCapturesFlags()
	{
		var me = Play.Alone();
		Flag red = Flag.MyFlag(1), blue = Flag.OtherFlag(1);
		Vector3 redBase = red.transform.position, blueBase = blue.transform.position;
		me.transform.position = blueBase;
		Engine.Step();
		Assert.True(me.Take_flag && blue.IsTaken() && FlagTaken.inst.gameObject.activeSelf && me.flag_spine.gameObject.activeSelf);
		// The test moves the player's own flag to the origin. Touching it there is expected to
		// send it back to its base within 0.04 s.
		red.GetComponent<NetworkView>().RPC("BrokePosition", RPCMode.All, Vector3.zero);
		me.transform.position = Vector3.zero;
		Engine.Run(0.04f);
		Assert.Equal(redBase, red.transform.position);
		me.transform.position = redBase;
		Engine.Step();
		// Bringing the enemy flag to the player's own base scores one for red, clears Take_flag
		// and returns the blue flag to its base. The chat lists the three events newest first.
		Assert.Equal((1, 0, false, false), (ShowScore.redCmd, ShowScore.blueCmd, me.Take_flag, FlagTaken.inst.gameObject.activeSelf));
		Assert.Equal(blueBase, blue.transform.position);
		Assert.Equal("Player1 capture the flag!\nPlayer1 return flag!\nPlayer1 take the flag!\n", Play.Chat());
	}

	[Fact]
	public void TheMatchEndsAtItsLimitAndRestartsUnpausedTenSecondsLater()
	{
		var me = Play.Match(1, 1, "1", "1");
		Engine.Run(3);
		// After 3 s of a one-minute limit the timer reads 0:56. A player who joins is expected to
		// be sent LimitTime with 60.
		Assert.Equal("0:56", Object.FindObjectOfType<ShowTimer>().GetComponent<Text>().text);
		Network.AddPlayer();
		Assert.Contains(Network.sent, s => s.name == "LimitTime" && (float)s.args[0] == 60);
		Input.SetAxis("Vertical", 1);
		// 3 + 56.8 = 59.8 s is not yet the end, and 60.0 s is. At the end the gamepad is gone, the
		// game is paused, the character stops, and one camera is left.
		Engine.Run(56.8f);
		Assert.False(MapSettings.is_end);
		Engine.Run(0.2f);
		Assert.True(MapSettings.is_end && !Object.FindObjectOfType<DZVirtGamePad>() && GameMenu.Instance.state == GameMenu.State.Pause && MApplication.instance.pause);
		Assert.Equal((Vector3.zero, 1), (me.GetComponent<Rigidbody>().velocity, Camera.allCamerasCount));
		Engine.Run(10);
		Assert.True(!MapSettings.is_end && GameMenu.Instance.state == GameMenu.State.Game && !MApplication.instance.pause);
		Assert.Null(Play.Mine());
		Play.Join("10.0.0.9");
		Engine.Run(0.1f);
		// A LimitTime of (60, 30) from the server makes the client's clock read 0:27 three seconds
		// later.
		Object.FindObjectOfType<MapSettings>().GetComponent<NetworkView>().RPC("LimitTime", Network.player, 60f, 30f);
		Engine.Run(3);
		Assert.Equal("0:27", Object.FindObjectOfType<ShowTimer>().GetComponent<Text>().text);
	}
}
