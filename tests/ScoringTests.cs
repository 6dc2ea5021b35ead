/*
 * Checks ScoreManager on dummy races. It covers kill messages and scoreboard text, which player
 * leads, counting being left to the master when online, the board's format for each game mode,
 * dropping a player who leaves by their layer, and bot taunts in the campaign chat. Players are
 * identified by their layer numbers throughout.
 */
using UnityEngine;
using Xunit;

public class ScoringTests
{
	[Fact]
	public void aBotsKillOfThePlayerReachesTheScoreboardAndTheKillMessages()
	{
		ScoreManager score = Harness.dummyRace(0, 1).GetComponent<ScoreManager>();
		// dummyRace(0, 1) is the player plus one bot, hence 2.
		Assert.Equal(2, score.getNomPlayers());
		Harness.kill(Harness.health("Player0"), "DUMMY AI", 13, true);
		// Each line holds a white name and a kill count and ends with a newline, the last line
		// included.
		Assert.Equal("<color=white>Player0</color> 0 Kills!\n<color=white>DUMMY AI</color> 1 Kills!\n", score.playerScoreText.text);
		Assert.Contains("<color=purple>DUMMY AI</color> killed <color=red>Player0</color>!", Host.scoreFlashes);
		Assert.Equal(1, score.getNomLives());
	}

	[Fact]
	public void onlyAStrictlyHighestKillsPointsOrLivesLeads()
	{
		ScoreManager score = Harness.dummyRace(0, 1).GetComponent<ScoreManager>();
		// At the start every count ties at zero, and a tie is not strictly highest, so nobody
		// leads.
		Assert.False(score.hasHighestKills(8) || score.hasHighestKills(13));
		Assert.False(score.hasHighestPoints(8) || score.hasHighestPoints(13));
		Assert.False(score.hasHighestLives(8) || score.hasHighestLives(13));
		score.addKill(8, 13);
		score.addPoints(13, 2);
		// The kill puts 8 ahead on both kills and lives, while 13's 2 points put it ahead on
		// points.
		Assert.True(score.hasHighestKills(8) && !score.hasHighestKills(13));
		Assert.True(score.hasHighestLives(8) && !score.hasHighestLives(13));
		Assert.True(score.hasHighestPoints(13) && !score.hasHighestPoints(8));
		Assert.Equal(2, score.getNomPlayers());
	}

	[Fact]
	public void onlyTheMasterCountsKillsDeathsAndPoints()
	{
		ScoreManager score = Harness.dummyRace(0, 1).GetComponent<ScoreManager>();
		PhotonNetwork.offlineMode = false;
		Host.connect();
		Host.setMasterClient(Host.addRemotePlayer("Master"));
		score.addKill(8, 13);
		score.addDeath(8);
		score.addPoints(8, 3);
		// With a remote master, the local add calls are expected to change no count.
		Assert.Equal(0, score.getNomKills() + score.getNomLives());
		Assert.False(score.hasHighestPoints(8));
		score.setKillsRPC(8, 4);
		// setKillsRPC is expected to set the local kill count directly, even though the local
		// client is not master.
		Assert.Equal(4, score.getNomKills());
	}

	[Theory]
	[InlineData(0, "<color=white>Player0</color> 0 Kills!|<color=white>DUMMY AI</color> 0 Kills!|")]
	[InlineData(1, "<color=white>Player0</color> 0 Kills!|<color=white>DUMMY AI</color> 0 Kills!|")]
	[InlineData(2, "<color=white>Player0</color> 0 Points!|<color=white>DUMMY AI</color> 0 Points!|")]
	[InlineData(3, "<color=white>Player0</color> 3 Lives!|<color=white>DUMMY AI</color> 3 Lives!|")]
	[InlineData(4, "<color=white>Player0</color> 0 Points!|<color=white>DUMMY AI</color> 0 Points!|")]
	[InlineData(5, "<color=Red> Team Red</color><color=white> 0 Kills!</color>|<color=Blue> Team Blue</color><color=white> 0 Kills!</color>|")]
	[InlineData(6, "||")]
	[InlineData(7, "<color=white>1</color>  Waves Remaininig!||")]
	public void theScoreboardShowsWhatTheModeCounts(int mode, string board)
	{
		ScoreManager score = Harness.dummyRace(mode, 1).GetComponent<ScoreManager>();
		// Each '|' stands for a newline. Mode 6 is expected to give two empty lines and mode 7 a
		// waves line.
		Assert.Equal(board.Replace('|', '\n'), score.playerScoreText.text);
		Assert.Equal(score.playerScoreText.text, score.resultScoreText.text);
	}

	[Fact]
	public void aPlayerWhoLeavesIsDroppedByTheLayerInTheirProperties()
	{
		ScoreManager score = Harness.dummyRace(0, 0).GetComponent<ScoreManager>();
		PhotonPlayer remote = Host.addRemotePlayer("Remote");
		// Layer 9 gets a scoreboard entry with 2 kills; the remote player's "layer" property ties
		// that entry to the player.
		score.updateInfoRPC(9, "Remote", 2, 1, 0);
		remote.customProperties["layer"] = 9;
		Harness.run(0.1f);
		Assert.Contains("<color=white>Remote</color> 2 Kills!", score.playerScoreText.text);
		Host.removeRemotePlayer(remote);
		Harness.run(0.1f);
		// Once the remote player leaves, the entry on their layer is expected to go, leaving only
		// Player0's line.
		Assert.Equal("<color=white>Player0</color> 0 Kills!\n", score.playerScoreText.text);
		Assert.Equal(0, score.getNomKills() + score.getNomLives());
	}

	// Layers: 8 the player, 13 and 14 the bots.
	[Theory]
	[InlineData(true, 8, 13, true)]
	[InlineData(true, 13, 8, false)]
	[InlineData(true, 13, 14, false)]
	[InlineData(false, 8, 13, false)]
	public void inTheCampaignABotThatKillsAHumanTaunts(bool campaign, int victim, int killer, bool taunt)
	{
		ChatLogger chat = Harness.dummyRace(0, 2, 0, campaign).GetComponent<ChatLogger>();
		PlayerHealth[] cars = Harness.all<PlayerHealth>();
		// The car is found by its layer. The last argument is true when the killer's layer is
		// above the player's 8.
		System.Array.Find(cars, c => c.gameObject.layer == victim).damage(1000f, "Killer", killer, killer > 8);
		Harness.run(0.1f);
		// A taunt is expected only in the campaign, when a bot kills the human on layer 8.
		Assert.Equal(taunt, chat.outputField.text.StartsWith("<color=red>DUMMY AI</color>: "));
	}
}
