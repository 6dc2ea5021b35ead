/*
 * Checks pickups on race tracks. Each test starts a race through the harness, moves a car onto a
 * pickup found by its object name, and checks health, laser beams, the power weapon or the
 * pickup's active state over simulated time. at() throws if no object has the given name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PickupTests
{
	static Vector3 at(string pickup) { return GameObject.Find(pickup).transform.position; }

	// Pickups - health heals by val, the laser beams and damages every other car, the power weapon arms the car.
	[Fact]
	public void drivingThroughThePickupsHealsBeamsTheOthersAndArmsThePowerWeapon()
	{
		Harness.dummyRace(0, 2);
		GameObject car = Harness.car("Player0");
		PlayerHealth health = car.GetComponent<PlayerHealth>();
		PlayerHealth[] others = Harness.all<PlayerHealth>().Where(h => h != health).ToArray();
		// The hit leaves the player at 50, so the health pickup is expected to bring it to between
		// 75 and 76.
		health.damage(50, "DUMMY AI", 13, true);
		Harness.moveTo(car, at("HealthPickup"));
		Assert.InRange(health.getHealth(), 75f, 76f);
		Harness.moveTo(car, at("LaserPickup"));
		// There are two bots, so one beam each; each bot is expected to lose about 50 while the
		// collector's health stays put.
		Assert.Equal(2, Harness.all<LineRenderer>().Length);
		Assert.All(others, h => Assert.InRange(h.getHealth(), 50f, 51f));
		Assert.InRange(health.getHealth(), 75f, 76f);
		Harness.moveTo(car, at("PowerWeaponPickup"));
		Assert.True(car.GetComponent<Player>().hasPowerWeapon());
	}

	[Theory]
	[InlineData("HealthPickup")]
	[InlineData("LaserPickup")]
	[InlineData("PowerWeaponPickup")]
	public void aCollectedPickupHidesAndReturnsAfterTwelveAndAHalfSeconds(string name)
	{
		Harness.race(0);
		GameObject pickup = GameObject.Find(name);
		GameObject car = Harness.car("Player0");
		Harness.moveTo(car, pickup.transform.position);
		Assert.False(pickup.activeSelf);
		// The car leaves the spot so it is not standing on the pickup when it returns; the pickup
		// is still hidden at 12.2 s and back by 12.5 s.
		Harness.moveTo(car, new Vector3(0, 0, -40));
		Harness.run(12.2f);
		Assert.False(pickup.activeSelf);
		Harness.run(0.3f);
		Assert.True(pickup.activeSelf);
	}

	[Fact]
	public void theLaserSparesTheCollectorsTeam()
	{
		Harness.race(5, 1, 2);
		PlayerHealth blue = Harness.car("Roboto AI").GetComponent<PlayerHealth>(), red = Harness.car("Killbot AI").GetComponent<PlayerHealth>();
		float blueBefore = blue.getHealth(), redBefore = red.getHealth();
		Harness.moveTo(Harness.car("Player0"), at("LaserPickup"));
		// In mode 5 the player's car is on the red team with the Killbot and the Roboto is on
		// blue. Only the blue car is expected to lose about 50, with a single beam drawn.
		Assert.InRange(blueBefore - blue.getHealth(), 49f, 50f);
		Assert.True(red.getHealth() >= redBefore);
		Assert.Single(Harness.all<LineRenderer>());
	}
}
