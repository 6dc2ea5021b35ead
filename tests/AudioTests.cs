/*
 * Runs matches through Harness and compares the clip names that the announcer and music
 * AudioSources played after a marked count. It covers first blood and spree lines, lead calls, bot
 * kills, no-repeat shuffling in AudioClips and Jukebox, and the music moving from the menu loop to
 * streak parts to game-over music.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Xunit.Assert;

public class AudioTests
{
	static AudioSource announcer { get { return Harness.find<AudioManager>().GetComponent<AudioSource>(); } }

	// A first kill announces first blood and the music moves to its kill-streak part.
	[Fact]
	public void aFirstKillAnnouncesFirstBloodAndRaisesTheMusic()
	{
		Harness.race(0, 1, 1);
		// Taking the clip count before the kill lets Harness.played compare only the clips played
		// after it.
		int from = announcer.playedClips.Count;
		Harness.car("Roboto AI").GetComponent<PlayerHealth>().damage(1000, "Player0", 8, false);
		Harness.run(1.5f);
		Equal(new[] { "firstBlood" }, Harness.played(announcer, from));
		StartsWith("med", Harness.music.clip.name);
	}

	[Fact]
	public void laterKillsPlayTheirSpreeLine()
	{
		Harness.race(6);
		// The lines are indexed by the spree count passed to killedPlayer: spree 0 plays
		// firstBlood, 1 and 2 both expect singleKill, and 7 reuses sixKills like 6.
		string[] lines = { "firstBlood", "singleKill", "singleKill", "threeKills", "fourKills", "fiveKills", "sixKills", "sixKills" };
		for (int spree = 0; spree < lines.Length; spree++)
		{
			int from = announcer.playedClips.Count;
			Harness.find<AudioManager>().killedPlayer(spree, 8);
			Harness.run(0.6f);
			Equal(new[] { lines[spree] }, Harness.played(announcer, from));
		}
	}

	[Fact]
	public void aNewLeaderIsAnnouncedOnceInHisColourInPlaceOfTheSpreeLine()
	{
		Harness.race(0, 2);
		AudioManager audio = Harness.find<AudioManager>();
		int from = announcer.playedClips.Count;
		audio.killedPlayer(1, 8);
		// This gives player 9 two kills, so his next kill makes him the leader and plays blueLead
		// instead of that kill's singleKill line. The checkLead calls afterwards add no clip.
		Harness.find<ScoreManager>().setKillsRPC(9, 2);
		audio.killedPlayer(2, 9);
		audio.killedPlayer(3, 9);
		audio.checkLead(9);
		audio.checkLead(8);
		Harness.run(0.6f);
		Equal(new[] { "firstBlood", "blueLead", "threeKills" }, Harness.played(announcer, from));
		// These are the lead clips for ids 8 upward in order, and id 12 expects no clip at all.
		string[] colours = { "red", "blue", "green", "yellow", null, "purple", "white", "orange", "black" };
		for (int i = 0; i < colours.Length; i++)
		{
			from = announcer.playedClips.Count;
			audio.playClip(8 + i);
			Harness.run(0.6f);
			Equal(colours[i] == null ? new string[0] : new[] { colours[i] + "Lead" }, Harness.played(announcer, from));
		}
	}

	[Fact]
	public void botKillsPlayFirstBloodThenTheBotLineUntilGameOver()
	{
		PUNRaceManager race = Harness.race(6);
		int from = announcer.playedClips.Count;
		// The first bot kill plays firstBlood and killedSelf plays nothing. The second bot kill,
		// made just before endRace, still plays killedByBot.
		race.killedByABot();
		Harness.run(0.6f);
		race.killedSelf();
		Harness.run(0.6f);
		race.killedByABot();
		race.endRace();
		Harness.run(0.6f);
		Equal(new[] { "firstBlood", "killedByBot" }, Harness.played(announcer, from));
	}

	[Fact]
	public void clipSetsAndTheJukeboxPlayEachClipOnceBeforeRepeats()
	{
		Harness.fresh();
		AudioSource source = new GameObject("Source", typeof(AudioSource)).GetComponent<AudioSource>();
		AudioClips set = new AudioClips();
		set.audioClips = Harness.clips("a", "b", "c");
		Harness.make("Jukebox", null, go => go.GetComponent<Jukebox>().musicClips = Harness.clips("x", "y", "z"), typeof(Jukebox));
		for (int i = 0; i < 6; i++)
		{
			set.playClip(source);
		}
		Harness.run(5.5f);
		foreach (AudioSource s in new[] { source, Harness.music })
		{
			Equal(6, s.playedClips.Count);
			// Each run of three holds all three clips, so neither source repeats a clip before its
			// set is used up.
			Equal(3, s.playedClips.Take(3).Distinct().Count());
			Equal(3, s.playedClips.Skip(3).Distinct().Count());
		}
	}

	[Fact]
	public void musicLoopsInTheMenuChainsStreakPartsThenGameOverMusic()
	{
		Harness.fresh();
		Match.setup(6, 1, 0, 1, 0, false);
		Host.loadScene(0);
		Equal("menuMusic", Harness.music.clip.name);
		True(Harness.music.loop);
		Match.start(1, 0);
		Harness.run(3.5f);
		Equal(new[] { "low", "low", "low", "low" }, Harness.played(Harness.music, Harness.music.playedClips.Count - 4));
		BaseGameManager.setKillStreak(2);
		Harness.run(1f);
		StartsWith("high", Harness.music.clip.name);
		// gameOver is called twice, yet the count below expects gameOverMusic to start only once.
		BaseGameManager.gameOver();
		BaseGameManager.gameOver();
		Harness.run(3f);
		Equal("gameOverMusic", Harness.music.clip.name);
		Equal(1, Harness.music.playedClips.Count(c => c.name == "gameOverMusic"));
	}
}
