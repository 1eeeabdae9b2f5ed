using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: the two levels of the build, made in code (there are no scene files and no art), with
/// just what the scripts look up or reference. Level 0 is "Menu", level 1 the match.
/// </summary>
public static class Levels
{
	public static void Register()
	{
		Engine.AddLevel("Menu", Menu);
		Engine.AddLevel("Match", Match);
	}

	static void Menu()
	{
		var canvas = Ui("Canvas", null);
		var setting = canvas.gameObject.AddComponent<ServerSetting>();
		var panel = Ui("ServerPanel", canvas);
		panel.gameObject.SetActive(false);
		setting.ServerPanel = panel;
		setting.time_limit = Ui("Minutes", panel, typeof(InputField)).GetComponent<InputField>();
		setting.players_limit = Ui("Players", panel, typeof(InputField)).GetComponent<InputField>();
		setting.captureTheFlagGM = Ui("CaptureTheFlag", panel, typeof(Toggle)).GetComponent<Toggle>();
		setting.teamdeathMathGM = Ui("TeamDeathmatch", panel, typeof(Toggle)).GetComponent<Toggle>();
		setting.deathMathGM = Ui("Deathmatch", panel, typeof(Toggle)).GetComponent<Toggle>();
		for (int i = 0; i < 2; i++) {
			var map = Ui("Map" + i, panel, typeof(Toggle), typeof(MapSelectTogle));
			map.GetComponent<Toggle>().isOn = i == 0;
			map.GetComponent<MapSelectTogle>().index = i;
		}

		var list = Ui("ListPanel", canvas, typeof(ServersList));
		list.gameObject.SetActive(false);
		setting.ListPanel = list;
		Ui("PanelList", list);
		Ui("Scrollbar", list, typeof(Scrollbar), typeof(ScrollServersList));
		Ui("IP", list, typeof(InputField));
		Ui("Connect", list, typeof(ConnectToLocal));
		var button = Ui("ConnectionBtn", null, typeof(ConnectionBtn));
		Ui("Text", button, typeof(Text));
		list.GetComponent<ServersList>().conection_btn = Prefab(button);

		Ui("VRMode", canvas, typeof(Toggle), typeof(VRModeToggle));
		Make("MainMenu", null, typeof(MainMenu));
		Make("Ads", null, typeof(AdsManager));
		Make("Fps", null, typeof(GUIText), typeof(Fps));
		Arena(canvas, null);
	}

	static void Match()
	{
		var canvas = Ui("Canvas", null);
		var pad = Ui("GamePad", canvas, typeof(DZVirtGamePad));
		pad.gameObject.SetActive(false);
		var touchPad = Ui("TouchPad", pad, typeof(Image), typeof(UITouchPad)).GetComponent<RectTransform>();
		touchPad.anchorMin = new Vector2(0.5f, 0);
		touchPad.anchorMax = new Vector2(1, 1);
		var stick = Ui("Joystick", pad, typeof(Image), typeof(UIJoistick)).GetComponent<RectTransform>();
		stick.localPosition = new Vector3(150, 150, 0);
		stick.sizeDelta = new Vector2(200, 200);
		foreach (var name in new[] { "A", "B", "X" })
			Ui(name, pad, typeof(Image));
		Ui("DebugJoyStick", pad, typeof(Text), typeof(DebugJoyStick));

		Make("GameMenu", null, typeof(GameMenu));
		var limit = Make("GameLimit", null, typeof(GameLimit)).GetComponent<GameLimit>();
		limit.child = Ui("TrialOver", canvas);
		limit.child.gameObject.SetActive(false);

		Ui("Timer", canvas, typeof(Text), typeof(ShowTimer));
		Ui("Health", canvas, typeof(Image), typeof(ShowHealth));
		Ui("Patrons", canvas, typeof(Text), typeof(ShowPatrons));
		for (int cmd = 1; cmd <= 2; cmd++) {
			var players = Ui("PlayerList" + cmd, canvas, typeof(ShowPlayerList));
			players.GetComponent<ShowPlayerList>().cmd = cmd;
			foreach (var name in new[] { "Names", "Score", "Death" })
				Ui(name, players, typeof(Text));
		}
		Ui("FlagTaken", canvas, typeof(Image), typeof(FlagTaken));
		Arena(canvas, pad);
	}

	/// <summary>What both levels hold: the maps, the team scores, the spawner with the team panel, the player list,
	/// the chat and the spectator camera.</summary>
	static void Arena(Transform canvas, Transform gamePad)
	{
		var clip = AudioClip.Create("shot", 4410, 1, 44100, false);
		var sparks = Prefab(Make("Sparks", null));
		var blood = Prefab(Make("Blood", null));
		var shots = new VistrelObj[3];
		for (int i = 0; i < 3; i++) {
			var shot = Make("Shot" + (i + 1), null, typeof(NetworkView), typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource), typeof(VistrelObj));
			Sphere(shot, Vector3.zero, 0.1f, false);
			shot.GetComponent<AudioSource>().clip = clip;
			shots[i] = shot.GetComponent<VistrelObj>();
			shots[i].sparks = sparks;
			shots[i].blood = blood;
			Prefab(shot);
		}
		var corpse = Prefab(Make("Trup", null, typeof(NetworkView), typeof(Renderer), typeof(SphereCollider), typeof(Trup)));
		Sphere(corpse, new Vector3(0, 0.5f, 0), 0.5f, false);
		var box = Prefab(Make("NetBox", null, typeof(NetworkView), typeof(Rigidbody), typeof(SphereCollider), typeof(NetBox)));
		Sphere(box, new Vector3(0, 0.5f, 0), 0.5f, false);

		var maps = Make("MapSettings", null, typeof(NetworkView), typeof(MapSettings));
		Map("space ship", maps, 20, box);
		Map("space station", maps, 25, box);

		var score = Ui("Score", canvas, typeof(ShowScore));
		Ui("Text", Ui("red", score), typeof(Text));
		Ui("Text", Ui("blue", score), typeof(Text));
		var teams = Ui("SelectCMD", canvas, typeof(SelectCMD));
		teams.gameObject.SetActive(false);
		teams.GetComponent<SelectCMD>().gamePad = gamePad;
		var respawn = Make("Respawn", null, typeof(Respawn)).GetComponent<Respawn>();
		respawn.char_pref = Character(corpse, shots);
		respawn.selectCmdPanel = teams;
		Make("PlayerList", null, typeof(NetworkView), typeof(PlayerList));
		Ui("Chat", canvas, typeof(NetworkView), typeof(DZChat));
		Ui("ChatField", canvas, typeof(InputField));
		Ui("OutText", canvas, typeof(Text));
		Make("LevelCamera", null, typeof(Camera), typeof(AudioListener), typeof(LevelCamera)).localPosition = new Vector3(0, 10, -30);
	}

	/// <summary>A ring of six waypoints with the red base at the first and the blue base at the fourth: red's
	/// routes go round one way, blue's the other.</summary>
	static void Map(string name, Transform parent, float radius, Transform box)
	{
		var map = Make(name, parent);
		map.gameObject.SetActive(false);
		var ring = new Otmetka[6];
		for (int i = 0; i < 6; i++) {
			double a = i * Math.PI / 3;
			ring[i] = Make("Otmetka", map, typeof(SphereCollider), typeof(Otmetka)).GetComponent<Otmetka>();
			ring[i].transform.localPosition = new Vector3((float)Math.Sin(a) * radius, 0, -(float)Math.Cos(a) * radius);
			Sphere(ring[i].transform, new Vector3(0, 0.5f, 0), 2, true);
		}
		for (int i = 0; i < 6; i++) {
			ring[i].posible_way_cmd_1 = new[] { ring[(i + 1) % 6] };
			ring[i].posible_way_cmd_2 = new[] { ring[(i + 5) % 6] };
		}
		for (int cmd = 1; cmd <= 2; cmd++) {
			var home = ring[cmd == 1 ? 0 : 3].transform.localPosition;
			for (int side = -1; side <= 1; side += 2) {
				var point = Make("RespPoint", map, typeof(RespPoint));
				point.localPosition = home + new Vector3(side, 0, 0);
				point.GetComponent<RespPoint>().CmdID = cmd;
			}
			var flag = Make("Flag", map, typeof(NetworkView), typeof(SphereCollider), typeof(Flag));
			flag.localPosition = home * 1.25f;
			flag.GetComponent<Flag>().cmd = cmd;
			Sphere(flag, new Vector3(0, 0.5f, 0), 1.5f, true);
			Make("Cloth", flag, typeof(Renderer));
		}
		Pickup("Aid", map, typeof(Aid), ring[1], ring[2]);
		Pickup("Plasmogan", map, typeof(Plasmogan), ring[4], ring[5]).GetComponent<Plasmogan>().gunType = 2;
		Pickup("Plasmogan", map, typeof(Plasmogan), ring[0], ring[1]).GetComponent<Plasmogan>().gunType = 3;
		var init = Make("InitNetBox", map, typeof(InitNetBox));
		init.localPosition = (ring[5].transform.localPosition + ring[0].transform.localPosition) / 2;
		init.GetComponent<InitNetBox>().netBox = box;
	}

	static Transform Pickup(string name, Transform map, Type type, Otmetka from, Otmetka to)
	{
		var pickup = Make(name, map, typeof(NetworkView), typeof(SphereCollider), type);
		pickup.localPosition = (from.transform.localPosition + to.transform.localPosition) / 2;
		Sphere(pickup, new Vector3(0, 0.5f, 0), 1, true);
		Make("Model", pickup, typeof(Renderer));
		return pickup;
	}

	/// <summary>The character: feet at its position, a body sphere up to 2 high, the flag on its back, and the
	/// spine with the head camera and the gun.</summary>
	static Transform Character(Transform corpse, VistrelObj[] shots)
	{
		var body = Make("Character", null, typeof(NetworkView), typeof(Rigidbody), typeof(SphereCollider), typeof(Renderer), typeof(Animator),
			typeof(MoveChar), typeof(Life), typeof(NetPosition), typeof(NetVelocity), typeof(NetYRot), typeof(CharAnimatorAdapter), typeof(AnimatorAdapter));
		Sphere(body, new Vector3(0, 1, 0), 1, false);
		body.GetComponent<Life>().trup = corpse;
		var flag = Make("FlagOnBack", body, typeof(Renderer));
		flag.localPosition = new Vector3(0, 1.2f, -0.5f);
		body.GetComponent<MoveChar>().flag_spine = flag;
		var spine = Make("Spine", body, typeof(SpineControlV));
		spine.localPosition = new Vector3(0, 1.2f, 0);
		var head = Make("Head", spine, typeof(Camera), typeof(AudioListener), typeof(VRHead));
		head.localPosition = new Vector3(0, 0.5f, 0);
		head.GetComponent<Camera>().enabled = false;
		head.GetComponent<AudioListener>().enabled = false;
		head.GetComponent<VRHead>().enabled = false;

		var gun = Make("Gun", spine, typeof(WeaponObj)).GetComponent<WeaponObj>();
		gun.transform.localPosition = new Vector3(0.3f, 0.3f, 0.5f);
		gun.gun_1 = Make("AR-15", gun.transform, typeof(Renderer));
		gun.gun_2 = Make("Sniper", gun.transform, typeof(Renderer));
		gun.gun_3 = Make("Minigun", gun.transform, typeof(Renderer));
		gun.gun_2.gameObject.SetActive(false);
		gun.gun_3.gameObject.SetActive(false);
		gun.vistrel_current = gun.vistrel_1 = shots[0];
		gun.vistrel_2 = shots[1];
		gun.vistrel_3 = shots[2];
		// the AR-15's values, as MoveChar.SetGun gives them
		gun.interval = 0.1f;
		gun.magazineMaxVol = gun.magazineCur = 20;
		var pricel = Make("pricel", gun.transform, typeof(TextMesh), typeof(Pricel));
		pricel.GetComponent<Pricel>().child = Make("Sight", pricel, typeof(Renderer));
		return Prefab(body);
	}

	static Transform Make(string name, Transform parent, params Type[] types)
	{
		var go = new GameObject(name, types);
		go.transform.SetParent(parent, false);
		return go.transform;
	}

	static Transform Ui(string name, Transform parent, params Type[] types)
	{
		var all = new Type[types.Length + 1];
		all[0] = typeof(RectTransform);
		types.CopyTo(all, 1);
		return Make(name, parent, all);
	}

	static void Sphere(Transform t, Vector3 center, float radius, bool trigger)
	{
		var sphere = t.GetComponent<SphereCollider>();
		sphere.center = center;
		sphere.radius = radius;
		sphere.isTrigger = trigger;
	}

	static Transform Prefab(Transform t)
	{
		Engine.Prefab(t.gameObject);
		return t;
	}
}
