/*
 * Checks team mode 5 with one human and two bots. assertTeam expects a car's layer to be 8 plus
 * its team and its colour to be RED for team 0 and BLUE for team 1. The tests check the team kill
 * totals on the scoreboard and that a respawned car keeps its team.
 */
using UnityEngine;
using Xunit;

public class RedVsBlueTests
{
	static readonly Color RED = new Color(1f, 0.25f, 0.25f);
	static readonly Color BLUE = new Color(0.25f, 0.25f, 1f);

	static void assertTeam(string name, int team)
	{
		GameObject car = Harness.car(name);
		Assert.Equal(8 + team, car.layer);
		Assert.Equal(team == 0 ? RED : BLUE, car.GetComponent<Player>().color);
	}

	// Red vs blue - cars join teams 0,1,0 in spawn order with the team colours; the scoreboard counts team kills.
	[Fact]
	public void carsAlternateBetweenRedAndBlueAndTheScoreboardCountsTeamKills()
	{
		PUNRaceManager race = Harness.race(5, 1, 2);
		assertTeam("Player0", 0);
		assertTeam("Roboto AI", 1);
		assertTeam("Killbot AI", 0);
		Assert.Contains("Team Red</color><color=white> 0 Kills!", Harness.scoreboard(race));
		Assert.Contains("Team Blue</color><color=white> 0 Kills!", Harness.scoreboard(race));
		// Player0 is on red (layer 8), so killing the blue Roboto is expected to raise Team Red to
		// 1 kill.
		Harness.car("Roboto AI").GetComponent<PlayerHealth>().damage(1000, "Player0", 8, false);
		Harness.run(0.1f);
		Assert.Contains("Team Red</color><color=white> 1 Kills!", Harness.scoreboard(race));
	}

	[Fact]
	public void aRespawnedCarKeepsItsTeam()
	{
		Harness.race(5, 1, 2);
		GameObject killed = Harness.car("Killbot AI");
		killed.GetComponent<PlayerHealth>().damage(1000, "Roboto AI", 9, true);
		Harness.run(3.5f);
		// A destroyed Unity object compares equal to null through Unity's overloaded ==, so this
		// confirms the old car is gone and the next check sees the respawned one.
		Assert.True(killed == null);
		assertTeam("Killbot AI", 0);
	}
}
