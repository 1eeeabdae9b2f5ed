using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads the menu and plays as a user would. It hosts a match (arguments: mode 1 capture the flag,
/// 2 team deathmatch or 3 deathmatch; minutes; seconds to run), picks red, holds fire and prints each new
/// chat line, then the scoreboard and the team scores.
/// </summary>
public static class Program
{
	/// <summary>A fresh start: the build's levels, then level 0, "Menu", and its first frame.</summary>
	public static void OpenMenu()
	{
		Engine.Reset();
		Levels.Register();
		Application.LoadLevel(0);
		Engine.Run(0.04f);
	}

	/// <summary>Opens the host panel, clicks the mode's and the map's toggles, types what is given into the
	/// minutes and players fields and presses Start.</summary>
	public static void Host(int mode, int map = 0, string minutes = null, string players = null)
	{
		var setting = ServerSetting.inst;
		Engine.Send(setting, "ShowPanel");
		Engine.Step();
		setting.captureTheFlagGM.isOn = mode == 1;
		setting.teamdeathMathGM.isOn = mode == 2;
		setting.deathMathGM.isOn = mode == 3;
		Engine.Send(setting, "SetGameMode");
		foreach (var toggle in UnityEngine.Object.FindObjectsOfType<MapSelectTogle>()) {
			toggle.GetComponent<Toggle>().isOn = toggle.index == map;
			Engine.Send(toggle, "OnVolChange");
		}
		setting.time_limit.text = minutes ?? setting.time_limit.text;
		setting.players_limit.text = players ?? setting.players_limit.text;
		Engine.Send(setting, "OnPressStart");
		Engine.Step();
	}

	/// <summary>Waits for the team panel, then clicks red (1) or blue (2), 0 leaves it to deathmatch, and waits
	/// for the character to spawn.</summary>
	public static void PickTeam(int cmd)
	{
		Engine.Run(2.1f);
		if (cmd == 1)
			Engine.Send(SelectCMD.inst, "SetCMDRed");
		if (cmd == 2)
			Engine.Send(SelectCMD.inst, "SetCMDBlue");
		Engine.Run(0.04f);
	}

	public static void Main(string[] args)
	{
		int mode = args.Length > 0 ? int.Parse(args[0]) : 1;
		float seconds = args.Length > 2 ? float.Parse(args[2], CultureInfo.InvariantCulture) : 90;
		OpenMenu();
		Host(mode, 0, args.Length > 1 ? args[1] : null);
		PickTeam(mode == 3 ? 0 : 1);
		Input.SetButton("Fire1", true);
		var shown = new string[0];
		for (float t = 0; t < seconds; t += Time.deltaTime) {
			Engine.Step();
			var lines = GameObject.Find("OutText").GetComponent<Text>().text.Split('\n', StringSplitOptions.RemoveEmptyEntries);
			// the newest line comes first: the lines before what was shown last are new
			int fresh = Enumerable.Range(0, lines.Length + 1).First(k => lines.Skip(k).SequenceEqual(shown.Take(lines.Length - k)));
			for (int i = fresh - 1; i >= 0; i--)
				Console.WriteLine("chat: " + lines[i]);
			shown = lines;
		}
		foreach (var list in UnityEngine.Object.FindObjectsOfType<ShowPlayerList>()) {
			Console.WriteLine(mode == 3 ? "players:" : list.cmd == 1 ? "red team:" : "blue team:");
			var column = new[] { "Names", "Score", "Death" }.Select(c => list.transform.Find(c).GetComponent<Text>().text.Split('\n')).ToArray();
			for (int i = 0; i < column[0].Length - 1; i++)
				Console.WriteLine("  " + column[0][i] + "  score " + column[1][i] + "  deaths " + column[2][i]);
		}
		Console.WriteLine("team scores: red " + ShowScore.redCmd + ", blue " + ShowScore.blueCmd);
	}
}
