/*
 * Drives scripted races through the Harness and Host helpers to check combat: rocket hits and
 * homing, power-weapon ammo, spawn protection, regeneration, death and respawn, the flag, mines
 * and turret aim. Each test sets up a race with Harness.dummyRace, places cars or sets input axes,
 * advances simulated time with Harness.run, then asserts on health, object counts and UI text. A
 * destroyed Unity object compares as false, so Assert.False on a car, flag or rocket checks that
 * it is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Thinksquirrel.CShake;

public class WeaponsTests
{
	[Fact]
	public void thePlayersRocketsDamageAndKillTheCarAheadWhichRespawns()
	{
		Harness.dummyRace(0, 1);
		GameObject player = Harness.car("Player0"), bot = Harness.car("DUMMY AI");
		// The bot sits 15 units straight ahead of the player, in the path of its rockets.
		bot.transform.position = player.transform.position + player.transform.forward * 15f;
		Host.setAxis("FirePlayer", 1f);
		Harness.run(0.7f);
		// Health between 80 and 95 after 0.7 s of fire means hit but not yet killed.
		Assert.InRange(bot.GetComponent<PlayerHealth>().getHealth(), 80f, 95f);
		Harness.run(6f);
		Host.setAxis("FirePlayer", 0f);
		Assert.False(bot);
		Assert.Contains("<color=red>Player0</color> killed <color=purple>DUMMY AI</color>!", Host.scoreFlashes);
		Harness.run(3f);
		// The car is looked up again by name because the old one was destroyed; a respawned car
		// starts at full health.
		Assert.Equal(100f, Harness.health("DUMMY AI").getHealth());
	}

	static int rockets() { return Harness.count<Rocket>(); }

	[Fact]
	public void aPowerWeaponAltFiresTwoRocketsAShotUntilItsAmmoIsOutThenWeaponZeroReturns()
	{
		Harness.dummyRace(0, 0);
		Player player = Harness.car("Player0").GetComponent<Player>();
		Host.setAxis("AltFirePlayer", 1f);
		Harness.run(0.1f);
		// Alt fire launches nothing until a power weapon is active.
		Assert.Equal(0, rockets());
		Assert.False(player.launchers[1].activeSelf);
		player.activateWeapon(1);
		Assert.True(player.launchers[1].activeSelf);
		Harness.run(0.05f);
		Assert.Equal(2, rockets());
		// One alt shot launches two rockets and spends one round, so the weapon starts with ten.
		Assert.Equal(9, player.getWeaponAmmo());
		Text ammo = Harness.find<GunUI>().GetComponent<Text>();
		Assert.Equal("9", ammo.text);
		Harness.run(2.5f);
		// Ten shots of two rockets use up the ten rounds, after which the launcher hides.
		Assert.Equal(20, rockets());
		Assert.False(player.hasPowerWeapon());
		Assert.False(player.launchers[1].activeSelf);
		// Weapon 0 never runs out: no count.
		Assert.Equal("", ammo.text);
		Host.setAxis("AltFirePlayer", 0f);
		Host.setAxis("FirePlayer", 1f);
		Harness.run(0.05f);
		// Plain fire on weapon 0 adds a single rocket.
		Assert.Equal(21, rockets());
	}

	[Fact]
	public void aRocketHomesOnItsLockedTargetUntilCloseAndExpiresAfterItsTimeToLive()
	{
		Harness.dummyRace(0, 1);
		Transform target = Harness.car("DUMMY AI").transform;
		target.position = new Vector3(60f, 0f, 0f);
		// The target is 60 units along x; one rocket is locked on it and one flies up with no
		// target.
		Rocket homing = fire(Vector3.forward, target), free = fire(Vector3.up, null);
		Harness.run(0.5f);
		Assert.True(homing.transform.position.x > 2f);
		Assert.Equal(0f, free.transform.position.x, 3);
		Harness.run(2f);
		// Two more seconds bring the homing rocket close enough to drop its lock.
		Assert.Null(homing.m_Target);
		Harness.run(16.5f);
		// The free rocket lives past 19 s in all but is gone by 20.1 s.
		Assert.True(free);
		Harness.run(1.1f);
		Assert.False(free);
	}

	static Rocket fire(Vector3 direction, Transform target)
	{
		GameObject go = (GameObject)Object.Instantiate(Resources.Load("Rocket"), new Vector3(0f, 1f, -60f), Quaternion.identity);
		Rocket rocket = go.GetComponent<Rocket>();
		rocket.SetTarget(target);
		rocket.fire(direction, 0f, PhotonNetwork.player);
		return rocket;
	}

	[Fact]
	public void aNewCarShrugsOffHitsForTwoSecondsThenTakesThemAndShakesItsCamera()
	{
		Harness.dummyRace(0, 0);
		Harness.health("Player0").killSelf();
		// The car must be new, so it is killed and given time to respawn.
		Harness.run(3.1f);
		PlayerHealth car = Harness.health("Player0");
		CameraShake shake = GameObject.Find("MainCamera").GetComponent<CameraShake>();
		car.damage(30f, "DUMMY AI", 13, true);
		// Inside the first two seconds the halo blocks the 30-point hit and the camera shake.
		Assert.Equal(100f, car.getHealth());
		Assert.False(shake.isShaking);
		Assert.True(car.halo);
		Harness.run(2f);
		Assert.False(car.halo);
		car.damage(30f, "DUMMY AI", 13, true);
		Assert.Equal(70f, car.getHealth(), 3);
		Assert.True(shake.isShaking);
	}

	[Fact]
	public void healthAndBoostRegenerateTwoASecondUpToTheirMaximum()
	{
		Harness.dummyRace(0, 0);
		PlayerHealth car = Harness.health("Player0");
		car.damage(50f, "DUMMY AI", 13, true);
		car.useBoost();
		Harness.run(5f);
		// 50 health plus 5 s at two a second gives 60; boost 0.1 matches 10 of 100 regained from
		// empty.
		Assert.InRange(car.getHealth(), 59.9f, 60.1f);
		Assert.InRange(car.getBoostScalar(), 0.099f, 0.101f);
		Harness.run(60f);
		Assert.Equal(100f, car.getHealth());
		Assert.Equal(1f, car.getBoostScalar());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void aDeathExplodesCountsAKillUnlessSelfInflictedAndRespawnsTheCar(bool self)
	{
		ScoreManager score = Harness.dummyRace(0, 1).GetComponent<ScoreManager>();
		int effects = Harness.count<CFX_AutoDestructShuriken>();
		PlayerHealth car = Harness.health("Player0");
		// A self-kill names Player0 as the killer; the other case names the bot.
		car.damage(1000f, self ? "Player0" : "DUMMY AI", self ? 8 : 13, !self);
		Harness.run(0.1f);
		Assert.False(car);
		Assert.Equal(effects + 1, Harness.count<CFX_AutoDestructShuriken>());
		// A kill counts only when another car made it; a life is lost either way.
		Assert.Equal(self ? 0 : 1, score.getNomKills());
		Assert.Equal(1, score.getNomLives());
		Harness.run(3f);
		Assert.True(Harness.car("Player0"));
	}

	[Fact]
	public void aCarDyingWithTheFlagLeavesANewFreeFlagAtOnce()
	{
		Harness.dummyRace(2, 0);
		Flag flag = Harness.find<Flag>();
		GameObject car = Harness.car("Player0");
		// Six units under the flag is close enough for the car to pick it up, parenting the flag
		// to the car.
		car.transform.position = flag.transform.position - new Vector3(0f, 6f, 0f);
		Harness.run(0.1f);
		Assert.Same(car.transform, flag.transform.parent);
		car.GetComponent<PlayerHealth>().killSelf();
		Harness.run(0.1f);
		Assert.False(flag);
		Assert.Null(Harness.find<Flag>().transform.parent);
	}

	[Fact]
	public void aMineHitsTheCarThatEntersAndSetsOffTheMineBesideIt()
	{
		ScoreManager score = Harness.dummyRace(0, 0).GetComponent<ScoreManager>();
		PlayerHealth car = Harness.health("Player0");
		// Entering Mine0 also sets off Mine1 and kills the car, scoring no kill.
		car.transform.position = GameObject.Find("Mine0").transform.position;
		Harness.run(0.1f);
		Assert.False(GameObject.Find("Mine0"));
		Assert.False(GameObject.Find("Mine1"));
		Assert.False(car);
		Assert.Equal(0, score.getNomKills());
		Assert.Equal(1, score.getNomLives());
	}

	static void assertAims(Gun gun, Vector3 at)
	{
		Vector3 to = at - gun.transform.position;
		to.y = 0f;
		// The flattened direction must match the gun's forward to a dot of 0.99, about eight
		// degrees.
		Assert.InRange(Vector3.Dot(gun.transform.forward, to.normalized), 0.99f, 1.001f);
	}

	[Fact]
	public void turretsShootTheNearestTargetOffTheirLayerAndTrucksShootPlayer0()
	{
		Harness.dummyRace(7, 0);
		Turret turret = Harness.find<Turret>();
		Vector3 at = turret.transform.position;
		// The truck is nearer than the player, yet the turret aims at the player, so the truck's
		// layer is skipped.
		Harness.find<TruckWanderer>().transform.position = at + new Vector3(5f, 0f, 0f);
		Transform player = Harness.car("Player0").transform;
		player.position = at + new Vector3(0f, 0f, -12f);
		Harness.run(3.1f);
		assertAims(turret.gun, player.position);
		player.position = new Vector3(-150f, 0f, -150f);
		Harness.run(3f);
		assertAims(turret.gun, GameObject.Find("angelStatue").transform.position);
		foreach (TruckWanderer truck in Harness.all<TruckWanderer>())
		{
			assertAims(truck.gun, player.position);
		}
	}
}
