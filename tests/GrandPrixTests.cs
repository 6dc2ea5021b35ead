/*
 * Checks the single-player grand prix: a campaign match on a chosen scenario, its wave countdown
 * on the scoreboard, the statue's health bar, and the turret and trucks aiming and firing. Each
 * test begins from a fresh engine, and time is advanced with Harness.run before anything is
 * checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GrandPrixTests
{
	// The campaign's match as the menu starts it: grand prix on the chosen scenario.
	static PUNRaceManager campaign(int scenario)
	{
		// Harness.fresh clears both campaign statics, so they must be set after it and before
		// Match.setup reads them.
		Harness.fresh();
		PUNRaceManager.SINGLE_PLAYER_CAMPAIGN = true;
		PUNRaceManager.SCENARIO_INDEX = scenario;
		Match.setup(7, 1, 0, 1, 0, false);
		PUNRaceManager race = Match.start(1, 0);
		// 4.5 s steps the match until the race is on.
		Harness.run(4.5f);
		return race;
	}

	static void destroyTrucks()
	{
		foreach (TruckWanderer truck in Harness.all<TruckWanderer>())
		{
			// Each truck takes 100 damage credited to Player0 on layer 8; the 2.5 s run lets the
			// kills register.
			truck.GetComponent<PlayerHealth>().damage(100, "Player0", 8, false);
		}
		Harness.run(2.5f);
	}

	// Grand prix - the scenario's level, its waves counted down on the scoreboard, the statue's bar; cleared waves win.
	[Fact]
	public void clearingEveryWaveOfTheScenariosLevelWinsTheCampaignRace()
	{
		PUNRaceManager race = campaign(2);
		Assert.NotNull(GameObject.Find("Level2(Clone)"));
		Assert.Contains("1</color>  Waves Remaininig!", Harness.scoreboard(race));
		StatueHealthUI statueUI = Harness.find<StatueHealthUI>();
		Assert.True(statueUI.bar.enabled);
		// The bar starts full.
		Assert.Equal(1f, statueUI.bar.size);
		destroyTrucks();
		Assert.Contains("0</color>  Waves Remaininig!", Harness.scoreboard(race));
		Assert.False(race.isGameOver());
		destroyTrucks();
		Assert.True(race.isGameOver());
		Assert.Equal("YOU WON!", race.gameOverText.text);
	}

	[Fact]
	public void theStatuesBarFollowsItsHealthAndLosingTheStatueLosesTheRace()
	{
		PUNRaceManager race = campaign(1);
		PlayerHealth statue = GameObject.Find("angelStatue").GetComponent<PlayerHealth>();
		statue.damage(50, "Truck(Clone)", 12, true);
		Harness.run(0.1f);
		// 0.75 after 50 damage means 50 is a quarter of the statue's full health.
		Assert.Equal(0.75f, Harness.find<StatueHealthUI>().bar.size, 2);
		// 200 more is past the remaining health, so the statue dies and its UI goes.
		statue.damage(200, "Truck(Clone)", 12, true);
		Harness.run(0.5f);
		Assert.Null(Harness.find<StatueHealthUI>());
		Assert.True(race.isGameOver());
		Assert.Equal("YOU LOST!", race.gameOverText.text);
	}

	// The turret's layer is no car's, so it shoots the fourth bot, on the last bot layer, when it is nearest.
	[Fact]
	public void theTurretShootsTheFourthBotWhenItIsNearest()
	{
		Harness.dummyRace(7, 4, 0, true);
		GameObject bot = Harness.all<Player>().Single(p => p.gameObject.layer == 16).gameObject;
		bot.transform.position = new Vector3(40, 0, 26);
		Harness.run(3f);
		Assert.True(bot.GetComponent<PlayerHealth>().getHealth() < 100f);
	}

	[Fact]
	public void theTurretAndTheTrucksAimAndFireAtThePlayer()
	{
		campaign(1);
		GameObject car = Harness.car("Player0");
		car.transform.position = new Vector3(40, 0, 26);
		Harness.run(2f);
		Vector3 at = car.transform.position;
		foreach (Gun gun in new[] { GameObject.Find("TurretGun").GetComponent<Gun>() }.Concat(Harness.all<TruckWanderer>().Select(t => t.gun)))
		{
			Vector3 to = at - gun.transform.position, aim = gun.transform.forward;
			// Zeroing y compares headings only; a dot above 0.999 allows about 2.6 degrees of
			// error.
			to.y = aim.y = 0;
			Assert.True(Vector3.Dot(aim.normalized, to.normalized) > 0.999f);
		}
		Assert.True(car.GetComponent<PlayerHealth>().getHealth() < 100f);
	}
}
