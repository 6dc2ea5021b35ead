/*
 * Checks how each mode ends a dummy race. Glass cannons ends on kills at 1 HP. The other modes end
 * on kill or point limits set directly through ScoreManager, or on the clock. Elimination starts
 * with 3 or 6 lives.
 */
using Xunit;

public class ModeRulesTests
{
	[Fact]
	public void glassCannonsGivesOneHPAndEndsAtTheTenthKill()
	{
		PUNRaceManager race = Harness.dummyRace(1, 1);
		Assert.Equal(1f, Harness.health("Player0").getHealth());
		for (int kill = 0; kill < 10; kill++)
		{
			Assert.False(race.isGameOver());
			// At 1 HP, 10 damage is fatal.
			Harness.health("DUMMY AI").damage(10f, "Player0", 8, false);
			Harness.run(5.1f);
		}
		Assert.True(race.isGameOver());
	}

	// Limits of 0 mean that count never ends the race; game lengths above 1 end on the clock.
	[Theory]
	[InlineData(0, 0, 10, 0)]
	[InlineData(0, 1, 20, 0)]
	[InlineData(0, 2, 0, 0)]
	[InlineData(1, 1, 20, 0)]
	[InlineData(5, 0, 10, 0)]
	[InlineData(5, 1, 20, 0)]
	[InlineData(2, 0, 0, 30)]
	[InlineData(2, 1, 0, 60)]
	[InlineData(4, 0, 0, 10)]
	[InlineData(4, 1, 0, 20)]
	[InlineData(4, 2, 0, 0)]
	[InlineData(3, 0, 0, 0)]
	[InlineData(6, 0, 0, 0)]
	public void eachModeEndsOnItsOwnCountAtTheLimitForTheGameLength(int mode, int length, int kills, int points)
	{
		PUNRaceManager race = Harness.dummyRace(mode, 0, length);
		ScoreManager score = race.GetComponent<ScoreManager>();
		// A zero limit becomes 999, out of reach, so the race ends only where a real limit is hit:
		// not one below it, but at it.
		int k = kills > 0 ? kills : 999, p = points > 0 ? points : 999;
		// Keyed by 8, the layer the kill calls use for player 0.
		score.setKillsRPC(8, k - 1);
		score.setPointsRPC(8, p - 1);
		Harness.run(0.05f);
		Assert.False(race.isGameOver());
		score.setKillsRPC(8, k);
		score.setPointsRPC(8, p);
		Harness.run(0.05f);
		Assert.Equal(kills + points > 0, race.isGameOver());
		// 62 s outlasts any clock, so rows with length 2, such as (0, 2, 0, 0), end here without
		// reaching any limit.
		Harness.run(62f);
		Assert.Equal(kills + points > 0 || length > 1, race.isGameOver());
	}

	[Theory]
	[InlineData(0, 3)]
	[InlineData(1, 6)]
	[InlineData(2, 3)]
	public void eliminationGivesThreeOrSixLives(int length, int lives)
	{
		ScoreManager score = Harness.dummyRace(3, 0, length).GetComponent<ScoreManager>();
		// Game length 1 doubles the lives to 6.
		Assert.Equal("<color=white>Player0</color> " + lives + " Lives!\n", score.playerScoreText.text);
	}
}
