// The start: plays the engine's part. It registers the scenes, makes the menu choices from its options,
// steps frames until the race ends or the time limit, and prints what the game shows.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every option is read from the command line, the match is set up and started, then frames are
/// stepped until the race ends or the time limit, printing what the players would see.
/// </summary>
public static class Program
{
	/// <summary>
	/// Printed to standard error, with exit code 2, for any argument that does not start with "--"
	/// and for a mode, human count or bot count out of range.
	/// </summary>
	const string USAGE = "options: --mode <DeathMatch|GlassCannons|Flagger|Elimination|Ringu|RedVSBlue|Juicer|GrandPrix|0-7> --humans <1-4>"
		+ " --bots <0-4> --difficulty <0-2> --length <0-3> --random --dummy --campaign --scenario <0-3> --car <0-3>"
		+ " --thrust <-1..1> --steer <-1..1> --fire --time <seconds> --seed <n> --log";

	/// <summary>
	/// Seconds of game time counted by step, 1/60 per frame from the first frame after the race
	/// loads; it drives the time limit and the printed stamps.
	/// </summary>
	static float s_time;

	public static int Main(string[] args)
	{
		Dictionary<string, string> o = new Dictionary<string, string>();
		for (int i = 0; i < args.Length; i++)
		{
			if (!args[i].StartsWith("--"))
			{
				Console.Error.WriteLine(USAGE);
				return 2;
			}
			// An option is a bare flag, stored as "1", when it is last or the next argument starts
			// with "--" and has no digit as its third character; so "--fire --time 30" gives fire
			// = 1 and time = 30.
			bool flag = i + 1 >= args.Length || args[i + 1].StartsWith("--") && !char.IsDigit(args[i + 1][2]);
			// A repeated option keeps its last value.
			o[args[i].Substring(2)] = flag ? "1" : args[++i];
		}
		string modeName = get(o, "mode", "DeathMatch");
		int mode = Array.IndexOf(Scenes.MODES, modeName);
		int humans = int.Parse(get(o, "humans", "1"));
		int bots = int.Parse(get(o, "bots", "3"));
		// The mode may be a name from Scenes.MODES or its index: "Ringu" is found at 4 and skips
		// the parse, while "5" is not a name and parses to 5; either must then fall in 0-7.
		if (mode < 0 && !int.TryParse(modeName, out mode) || mode < 0 || mode >= Scenes.MODES.Length || humans < 1 || humans > 4 || bots < 0 || bots > 4)
		{
			Console.Error.WriteLine(USAGE);
			return 2;
		}

		Host.reset();
		Host.log = o.ContainsKey("log") ? Console.Error : System.IO.TextWriter.Null;
		// The default seed is 1, so runs without --seed start UnityEngine.Random from the same
		// state.
		UnityEngine.Random.InitState(int.Parse(get(o, "seed", "1")));
		Scenes.register();
		// Set before Match.start loads a race scene, because buildRace copies dummyAI into the
		// AISpawner as the scene is built.
		Scenes.dummyAI = o.ContainsKey("dummy");
		PUNRaceManager.SINGLE_PLAYER_CAMPAIGN = o.ContainsKey("campaign");
		PUNRaceManager.SCENARIO_INDEX = int.Parse(get(o, "scenario", "1"));
		Match.setup(mode, humans, bots, int.Parse(get(o, "difficulty", "1")), int.Parse(get(o, "length", "0")), o.ContainsKey("random"));

		PUNRaceManager race = Match.start(humans, int.Parse(get(o, "car", "0")));
		if (race == null)
		{
			Console.WriteLine("the race did not load");
			return 1;
		}
		// The keys are held only once the car-select screen, which reads them too, is gone.
		Host.setAxis("VerticalPlayer", float.Parse(get(o, "thrust", "0"), System.Globalization.CultureInfo.InvariantCulture));
		Host.setAxis("HorizontalPlayer", float.Parse(get(o, "steer", "0"), System.Globalization.CultureInfo.InvariantCulture));
		Host.setAxis("FirePlayer", o.ContainsKey("fire") ? 1f : 0f);
		// The race's first frame sets its mode; the master picks it then when it is random.
		step(race);
		Console.WriteLine("scene " + Application.loadedLevelName + ": " + race.mode + ", " + humans + " human(s), " + bots + " bot(s)");
		float limit = float.Parse(get(o, "time", "300"), System.Globalization.CultureInfo.InvariantCulture);
		ScoreManager score = race.GetComponent<ScoreManager>();
		// The race scene's index, kept to tell when the game moves on to another scene.
		int level = Application.loadedLevel;
		while (s_time < limit && !race.isGameOver())
		{
			step(race);
		}
		// Taken straight after the loop, before the wait below steps further frames that may load
		// the next scene.
		string board = score.playerScoreText.text;
		Console.WriteLine(race.isGameOver() ? "game over at " + s_time.ToString("F1") + " s" : "time limit reached at " + s_time.ToString("F1") + " s");
		// Steps up to 10 s more after a game over, stopping once the game-over buttons show or
		// another scene loads.
		for (float wait = 0; wait < 10f && race.isGameOver() && Application.loadedLevel == level && !race.gameOverButtons.activeSelf; wait += Match.FRAME)
		{
			step(race);
		}
		Console.WriteLine("scoreboard:");
		foreach (string line in plain(board).Split('\n'))
		{
			if (line.Trim().Length > 0)
			{
				Console.WriteLine("  " + line.Trim());
			}
		}
		if (Application.loadedLevel != level)
		{
			Console.WriteLine("next race: " + Application.loadedLevelName);
		}
		else if (race.isGameOver())
		{
			Console.WriteLine("result: " + (race.gameOverText.text.Length > 0 ? race.gameOverText.text : "over") + (race.gameOverButtons.activeSelf ? " (game over buttons shown)" : ""));
		}
		if (PUNRaceManager.SINGLE_PLAYER_CAMPAIGN)
		{
			int exp, next;
			Console.WriteLine("exp " + PlayerPrefs.GetInt("EXP", 0) + ", level " + Misc.calculateExp(out exp, out next)
				+ ", CAR3 " + PlayerPrefs.GetInt("CAR3", 0) + ", CAR4 " + PlayerPrefs.GetInt("CAR4", 0) + ", max scenario " + PlayerPrefs.GetInt("MAX_LEVEL", 0));
		}
		return 0;
	}

	static string get(Dictionary<string, string> o, string key, string fallback)
	{
		string v;
		return o.TryGetValue(key, out v) ? v : fallback;
	}

	/// <summary>
	/// Drops rich-text tags, so "&lt;b&gt;Red&lt;/b&gt; 3" prints as "Red 3".
	/// </summary>
	static string plain(string s) { return Regex.Replace(s, "<[^>]+>", ""); }

	/// <summary>
	/// Count of Host.scoreFlashes entries already printed, so each flash is printed once.
	/// </summary>
	static int s_flashes;
	static string s_message = string.Empty;
	static string s_chat = string.Empty;

	// One frame, then what the players would see appear: the flashes, the big messages, the chat.
	static void step(PUNRaceManager race)
	{
		Host.step(Match.FRAME);
		s_time += Match.FRAME;
		string stamp = "[" + s_time.ToString("F1").PadLeft(6) + "] ";
		for (; s_flashes < Host.scoreFlashes.Count; s_flashes++)
		{
			Console.WriteLine(stamp + plain(Host.scoreFlashes[s_flashes]));
		}
		// Unity's bool test on race also fails for a destroyed object, not just for null.
		if (race && race.messagesGUI.text != s_message)
		{
			s_message = race.messagesGUI.text;
			if (s_message.Length > 0)
			{
				Console.WriteLine(stamp + s_message);
			}
		}
		ChatLogger chat = race ? race.GetComponent<ChatLogger>() : null;
		if (chat && chat.outputField.text != s_chat)
		{
			string[] lines = chat.outputField.text.TrimEnd('\n').Split('\n');
			// Only a log that grew prints its newest line; a shortened or cleared log is just
			// recorded in s_chat.
			if (chat.outputField.text.Length > s_chat.Length && lines.Length > 0)
			{
				Console.WriteLine(stamp + "chat: " + plain(lines[lines.Length - 1]));
			}
			s_chat = chat.outputField.text;
		}
	}
}
