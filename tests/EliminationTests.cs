/*
 * Runs elimination races against standing dummy bots and checks lives, eliminations and the end of
 * the race. These are reached through kills, and through playerEliminatedRPC and checkForAllDead
 * called directly. Hits of 1000 are fatal. Player 0 kills with layer 8 and a bot with layer 13.
 */
using UnityEngine;
using Xunit;

public class EliminationTests
{
	[Fact]
	public void aBotOutOfItsThreeLivesIsEliminatedAndTheLastCarLeftEndsTheRace()
	{
		PUNRaceManager race = Harness.dummyRace(3, 1);
		// Two of the three lives are lost, so the bot respawns and the race goes on.
		for (int life = 0; life < 2; life++)
		{
			Harness.kill(Harness.health("DUMMY AI"), "Player0", 8, false);
		}
		// A GameObject converts to true while it still exists.
		Assert.True(Harness.car("DUMMY AI"));
		Assert.False(race.isGameOver());
		Harness.health("DUMMY AI").damage(1000f, "Player0", 8, false);
		Harness.run(0.1f);
		Assert.True(Harness.find<AISpawn>().isDead());
		Assert.True(race.isGameOver());
		// The scoreboard shows the bot at 0 lives.
		Assert.Contains("<color=white>DUMMY AI</color> 0 Lives!", race.GetComponent<ScoreManager>().playerScoreText.text);
	}

	[Fact]
	public void theRaceEndsWhenNoHumanIsLeftThoughBotsAre()
	{
		PUNRaceManager race = Harness.dummyRace(3, 2);
		for (int life = 0; life < 2; life++)
		{
			Harness.kill(Harness.health("Player0"), "DUMMY AI", 13, true);
		}
		Assert.False(race.isGameOver());
		Harness.health("Player0").killSelf();
		Harness.run(0.1f);
		// Player 0's lives are gone, and the race ends although both bots are still alive.
		Assert.True(Harness.find<CarSpawn>().isDead());
		Assert.True(race.isGameOver());
	}

	[Fact]
	public void anEliminationIsAnnouncedWhileMoreThanOneIsLeft()
	{
		PUNRaceManager race = Harness.dummyRace(3, 2);
		// Three cars with one out leaves two, so it is announced. A second one out leaves one and
		// ends the race.
		race.playerEliminatedRPC("Roboto AI", true);
		Assert.Contains("<color=red>Roboto AI</color> players eliminated!", Host.scoreFlashes);
		Assert.False(race.isGameOver());
		race.playerEliminatedRPC("Killbot AI", true);
		Assert.True(race.isGameOver());
	}

	// The dummy bots share one name, so the list of the eliminated holds them once; the death counts do not.
	[Fact]
	public void checkForAllDeadEndsTheRaceWhenEveryBotIsOut()
	{
		PUNRaceManager race = Harness.dummyRace(3, 2);
		GameModeElimination mode = (GameModeElimination)race.m_baseGameMode;
		AISpawn[] bots = Harness.all<AISpawn>();
		foreach (AISpawn bot in bots)
		{
			// Checked before each bot loses its three lives: some bot still stands, so the race
			// goes on.
			mode.checkForAllDead();
			Assert.False(race.isGameOver());
			for (int life = 0; life < 3; life++)
			{
				System.Array.Find(Harness.all<PlayerHealth>(), c => c.aiSpawn == bot).damage(1000f, "Player0", 8, false);
				// 5.1 s covers the respawn and invulnerability before the next hit.
				Harness.run(5.1f);
			}
		}
		// Every bot is out, yet nothing ends until checkForAllDead runs.
		Assert.False(race.isGameOver());
		mode.checkForAllDead();
		Assert.True(race.isGameOver());
	}

	// Online each player's "PlayerDeaths" property counts; one without it stops the ending.
	[Theory]
	[InlineData(2, false, false)]
	[InlineData(3, false, true)]
	[InlineData(3, true, false)]
	public void checkForAllDeadOnlineReadsEachPlayersDeaths(int remoteDeaths, bool uncounted, bool ends)
	{
		PUNRaceManager race = Harness.dummyRace(3, 0);
		PhotonNetwork.offlineMode = false;
		Host.connect();
		PhotonPlayer remote = Host.addRemotePlayer("Remote");
		// At 3 deaths the remote player is out of its three lives and the race ends; at 2 it is
		// not. An extra player with no count also keeps the race going.
		remote.customProperties["PlayerDeaths"] = remoteDeaths;
		if (uncounted)
		{
			Host.addRemotePlayer("Uncounted");
		}
		((GameModeElimination)race.m_baseGameMode).checkForAllDead();
		Assert.Equal(ends, race.isGameOver());
		// When the race ends, the remote's count is reset to 0; otherwise it is left as it was.
		Assert.Equal(ends ? 0 : remoteDeaths, remote.customProperties["PlayerDeaths"]);
	}
}
