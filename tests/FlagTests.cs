using System.Linq;
using UnityEngine;
using Xunit;

public class FlagTests
{
	static bool onALocation(Flag flag)
	{
		return Harness.all<FlagLocation>().Any(l => l.transform.position + new Vector3(0, 6, 0) == flag.transform.position);
	}

	// Flag mode - the master's flag waits 6 up on a FlagLocation; a touching car carries it, is announced, scores 1 a second.
	[Fact]
	public void aCarTouchingTheFlagCarriesItIsAnnouncedAndScoresAPointEachSecond()
	{
		PUNRaceManager race = Harness.race(2, 2);
		Flag flag = Harness.find<Flag>();
		Assert.True(onALocation(flag));
		GameObject car = Harness.car("Player1");
		Harness.moveTo(car, flag.transform.position);
		Assert.Same(car.transform, flag.transform.parent);
		Assert.Equal(1, Harness.clipsPlayed(race, "gotTheFlag1"));
		Harness.run(3.5f);
		Assert.Contains("Player1</color> 3 Points!", Harness.scoreboard(race));
		Assert.Contains("Player0</color> 0 Points!", Harness.scoreboard(race));
		// Set free, it goes back to a location and the next car to touch it takes it.
		flag.setFree();
		Assert.True(onALocation(flag) && !flag.isAtattchedToplayer());
		Harness.moveTo(Harness.car("Player0"), flag.transform.position);
		Assert.Same(Harness.car("Player0").transform, flag.transform.parent);
	}

	[Fact]
	public void theCarriersDeathPutsANewFreeFlagOnALocationAtOnce()
	{
		Harness.race(2);
		GameObject car = Harness.car("Player0");
		Harness.moveTo(car, Harness.find<Flag>().transform.position);
		Harness.moveTo(car, new Vector3(10, 0, 30));
		car.GetComponent<PlayerHealth>().killSelf();
		Harness.run(0.1f);
		Flag flag = Assert.Single(Harness.all<Flag>());
		Assert.Null(flag.transform.parent);
		Assert.True(onALocation(flag));
	}

	[Fact]
	public void threeSecondsWithoutAFlagBringANewOne()
	{
		Harness.race(2);
		PhotonNetwork.Destroy(Harness.find<Flag>().gameObject);
		Harness.run(2.9f);
		Assert.Empty(Harness.all<Flag>());
		Harness.run(0.2f);
		Assert.True(onALocation(Assert.Single(Harness.all<Flag>())));
	}

	// Flag and ring modes alike clear their object at game over.
	[Theory]
	[InlineData(2)]
	[InlineData(4)]
	public void gameOverRemovesTheFlagAndTheRing(int mode)
	{
		PUNRaceManager race = Harness.race(mode);
		System.Func<int> count = () => Harness.all<Flag>().Length + Harness.all<Ringu>().Length;
		Assert.Equal(1, count());
		race.endRace();
		Harness.run(0.1f);
		Assert.Equal(0, count());
	}
}
