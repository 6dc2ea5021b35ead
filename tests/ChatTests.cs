/*
 * Tests the in-game chat log by feeding it through the race manager's onAddString, AddMessage and
 * addBotMessage, then reading back the lines of the "ChatLog" text. A fresh race comes from
 * Harness, and the clock is advanced to check that only 12 lines are kept and that old lines
 * expire.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Xunit.Assert;

public class ChatTests
{
	/// <summary>
	/// Splits the log on newlines and drops empty entries, so a trailing newline adds no blank
	/// line.
	/// </summary>
	static string[] lines { get { return GameObject.Find("ChatLog").GetComponent<Text>().text.Split('\n').Where(l => l != "").ToArray(); } }

	/// <summary>
	/// Builds "m"+first through "m"+last inclusive; range(2, 13) gives m2 to m13, twelve names.
	/// </summary>
	static string[] range(int first, int last) { return Enumerable.Range(first, last - first + 1).Select(i => "m" + i).ToArray(); }

	// A typed line goes through the race manager into the chat log; the field clears.
	[Fact]
	public void aTypedLineShowsInTheChatLogUnderThePlayersName()
	{
		PUNRaceManager race = Harness.race(0);
		InputField field = Harness.find<InputField>();
		field.text = "hello";
		race.onAddString(field);
		Equal(new[] { "<color=red>Player</color>: hello" }, lines);
		Equal("", field.text);
	}

	[Fact]
	public void theLogKeeps12LinesDropsOneAfter30QuietSecondsSkipsEmptyTextFlashesSystemLines()
	{
		PUNRaceManager race = Harness.race(0);
		for (int i = 1; i <= 13; i++)
		{
			race.AddMessage("m" + i, true);
		}
		// Thirteen lines were added, so m1 was pushed out.
		Equal(range(2, 13), lines);
		Harness.run(20f);
		// This makes 13 lines again, so m2 goes.
		race.AddMessage("m14", true);
		// This is 49 s after m13 but only 29 s after m14, and nothing has dropped, so each new
		// line restarts the 30 s count.
		Harness.run(29f);
		Equal(range(3, 14), lines);
		// At 31 quiet seconds, one line (m3) goes.
		Harness.run(2f);
		Equal(range(4, 14), lines);
		// Another 30 s drops m4.
		Harness.run(30f);
		Equal(range(5, 14), lines);
		InputField field = Harness.find<InputField>();
		// The field is empty here, so this adds nothing, and neither do the empty message and the
		// empty or null bot texts.
		race.onAddString(field);
		race.AddMessage("", true);
		race.addBotMessage("Roboto AI", "");
		race.addBotMessage("Roboto AI", null);
		race.addBotMessage("Roboto AI", "Hah");
		// With false as the second argument, neither note reaches the log; only the online one is
		// flashed.
		race.AddMessage("offline note", false);
		PhotonNetwork.offlineMode = false;
		race.AddMessage("online note", false);
		Equal(range(5, 14).Concat(new[] { "<color=red>Roboto AI</color>: Hah" }), lines);
		DoesNotContain("offline note", Host.scoreFlashes);
		Contains("online note", Host.scoreFlashes);
	}
}
