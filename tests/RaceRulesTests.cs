using System.Linq;
using UnityEngine;
using Xunit;

public class RaceRulesTests
{
	static float flatDistance(Vector3 a, Vector3 b) { return new Vector2(a.x - b.x, a.z - b.z).magnitude; }

	// Game length 2 and up runs a (length - 1) minute clock from a second after GO, which ends the race.
	[Theory]
	[InlineData(1, 0)]
	[InlineData(2, 60)]
	[InlineData(3, 120)]
	public void theTimeAttackClockEndsTheRace(int length, int seconds)
	{
		PUNRaceManager race = Harness.race(0, 1, 0, 1, length);
		Harness.run(seconds == 0 ? 70f : seconds - 1f);
		Assert.False(race.isGameOver());
		Assert.Equal(seconds == 0 ? "" : "2", race.timeText.text);
		Harness.run(2.5f);
		Assert.Equal(seconds > 0, race.isGameOver());
	}

	[Fact]
	public void aCarBelowMinus30IsPutBackOnASpawnPoint()
	{
		Harness.race(0);
		GameObject car = Harness.car("Player0");
		car.transform.position = new Vector3(0, -29, 0);
		Host.step(Match.FRAME);
		Assert.True(car.transform.position.y < -29f);
		car.transform.position = new Vector3(0, -31, 0);
		Host.step(Match.FRAME);
		Assert.Contains(Harness.find<PUNRaceManager>().spawnPoints, p => flatDistance(p.position, car.transform.position) < 0.5f);
	}

	// First spawns take the point numbered by the karts already there, clamped to the last point.
	[Fact]
	public void firstSpawnsFillThePointsInOrderThenStayOnTheLast()
	{
		Harness.race(0, 4);
		Transform[] points = Harness.find<PUNRaceManager>().spawnPoints;
		for (int i = 0; i < 4; i++)
		{
			Assert.InRange(flatDistance(points[i].position, Harness.car("Player" + i).transform.position), 0f, 3.01f);
		}
		CarSpawn spawn = Harness.all<CarSpawn>()[0];
		spawn.createCar(0f, 0);
		Assert.InRange(flatDistance(points[3].position, spawn.car.transform.position), 0f, 3.01f);
	}
}
