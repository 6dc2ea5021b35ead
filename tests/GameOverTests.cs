/*
 * Ends dummy races through endRace, reloadLevel and backToMenu and checks what follows. That
 * covers cars being cleared, game-over music and the fade, the next level loaded, experience and
 * car unlocks stored in PlayerPrefs, the result text and buttons, removed objects, and analytics.
 * The clock is run past the closing delay before the loaded level is read.
 */
using UnityEngine;
using Xunit;

public class GameOverTests
{
	[Fact]
	public void theEndOfARaceClearsTheCarsPlaysGameOverMusicFadesAndLoadsTheNextArena()
	{
		PUNRaceManager race = Harness.dummyRace(0, 1);
		race.endRace();
		Harness.run(0.1f);
		Assert.Equal(0, Harness.count<Player>());
		Assert.True(race.fadeOut.activeSelf);
		Assert.Contains(Harness.all<AudioSource>(), a => a.isPlaying && a.clip && a.clip.name == "gameOverMusic");
		Harness.run(5f);
		// From arena 1, the next loaded level is 2.
		Assert.Equal(2, Application.loadedLevel);
		Assert.NotNull(Harness.find<PUNRaceManager>());
	}

	[Fact]
	public void afterTheFourthArenaTheFirstComesAgain()
	{
		Harness.dummyRace(0, 0);
		Host.loadScene(4);
		Harness.run(4.5f);
		Harness.find<PUNRaceManager>().endRace();
		Harness.run(5.2f);
		Assert.Equal(1, Application.loadedLevel);
	}

	// where: 0 offline, 1 campaign, 2 online.
	[Theory]
	[InlineData(1, 0, true, 50, 0, 0, "YOU WON!")]
	[InlineData(1, 90, false, 100, 1, 0, "YOU LOST!")]
	[InlineData(2, 350, true, 400, 1, 1, "YOU WON!")]
	[InlineData(0, 350, true, 350, 0, 0, "")]
	public void theLeaderWinsExpOnceAndLevelsUnlockCars(int where, int exp, bool lead, int newExp, int car3, int car4, string result)
	{
		// Only where 1 makes a campaign race. SCENARIO_INDEX is set after the race has started.
		PUNRaceManager race = Harness.dummyRace(0, 1, 0, where == 1);
		PUNRaceManager.SCENARIO_INDEX = 2;
		PlayerPrefs.SetInt("EXP", exp);
		PlayerPrefs.SetInt("MAX_LEVEL", exp / 100);
		if (where == 2)
		{
			PhotonNetwork.offlineMode = false;
			Host.connect();
		}
		if (lead)
		{
			// A fatal hit on the bot gives player 0 the lead.
			Harness.health("DUMMY AI").damage(1000f, "Player0", 8, false);
		}
		race.endRace();
		// Calling it twice must not award experience twice.
		race.endRace();
		Harness.run(1.9f);
		// At 1.9 s, only the offline game has faded out.
		Assert.Equal(where == 0, race.fadeOut.activeSelf);
		Harness.run(5.2f);
		// Row two: a campaign loser with 90 goes to 100, and CAR3 is set. Row three: an online
		// winner with 350 gains 50 to reach 400, with CAR3 and CAR4 set.
		Assert.Equal(newExp, PlayerPrefs.GetInt("EXP", 0));
		Assert.Equal(car3, PlayerPrefs.GetInt("CAR3", 0));
		Assert.Equal(car4, PlayerPrefs.GetInt("CAR4", 0));
		// A leader in the campaign or online gets MAX_LEVEL of at least 2 (0 becomes 2, while 3
		// stays 3); otherwise it stays at exp / 100.
		Assert.Equal(lead && where > 0 ? Mathf.Max(2, exp / 100) : exp / 100, PlayerPrefs.GetInt("MAX_LEVEL", 0));
		Assert.Equal(result, race.gameOverText.text);
		// The result is flashed once, and only in the campaign or online.
		Assert.Equal(where > 0 ? 1 : 0, Host.scoreFlashes.FindAll(m => m == result).Count);
		Assert.Equal(where == 1, race.gameOverButtons.activeSelf);
		Assert.Equal(where == 1, PUNMenu.BACK_TO_SINGLE_PLAYER);
		// The campaign goes back to level 1; the others go on to level 2.
		Assert.Equal(where == 1 ? 1 : 2, Application.loadedLevel);
	}

	[Theory]
	[InlineData(2)]
	[InlineData(4)]
	public void gameOverClearsFlagsRingsAndTaggedAndListedObjects(int mode)
	{
		PUNRaceManager race = Harness.dummyRace(mode, 1);
		GameObject tagged = new GameObject("Tagged");
		// The tagged object is removed through RemoveObjsWithTag and the listed one through
		// DestroyOnEnable, both at game over.
		tagged.tag = "Respawn";
		new GameObject("Remover").AddComponent<RemoveObjsWithTag>().tagName = "Respawn";
		GameObject listed = new GameObject("Listed");
		new GameObject("Lister").AddComponent<DestroyOnEnable>().Obj = new GameObject[] { listed };
		Assert.Equal(1, Harness.count<Flag>() + Harness.count<Ringu>());
		race.endRace();
		Harness.run(0.1f);
		Assert.Equal(0, Harness.count<Flag>() + Harness.count<Ringu>());
		// A destroyed GameObject converts to false.
		Assert.False(tagged);
		Assert.False(listed);
	}

	[Fact]
	public void reloadLevelSendsItsAnalyticsEventAndRebuildsTheArena()
	{
		PUNRaceManager race = Harness.dummyRace(0, 1);
		race.reloadLevel();
		Harness.run(0.1f);
		Assert.Empty(Harness.all<HealthBar>());
		Harness.run(1f);
		var sent = Assert.Single(Host.analyticsEvents);
		Assert.Equal("ReloadLevel", sent.Key);
		// LoadLevel is sent as the string "1".
		Assert.Equal("1", sent.Value["LoadLevel"]);
		Assert.Equal(false, sent.Value["SINGLE_PLAYER_CAMPAIGN"]);
		Assert.Equal(1, Application.loadedLevel);
		// The old manager is destroyed, and a new one comes with the reloaded scene.
		Assert.False(race);
		Assert.NotNull(Harness.find<PUNRaceManager>());
	}

	[Fact]
	public void backToMenuLeavesDisconnectsAndLoadsTheMenuForTheCampaign()
	{
		PUNRaceManager race = Harness.dummyRace(0, 0, 0, true);
		race.backToMenu();
		Harness.run(1.2f);
		Assert.Equal(0, Application.loadedLevel);
		Assert.False(PhotonNetwork.connected);
		// Leaving the campaign clears its flag and sets BACK_TO_SINGLE_PLAYER for the menu.
		Assert.False(PUNRaceManager.SINGLE_PLAYER_CAMPAIGN);
		Assert.True(PUNMenu.BACK_TO_SINGLE_PLAYER);
	}
}
