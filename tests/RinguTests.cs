using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RinguTests
{
	static Vector3 ring() { return Harness.find<Ringu>().transform.position; }

	// A car takes the ring, drives off and waits out the cooldown.
	static void take(string name)
	{
		Harness.moveTo(Harness.car(name), ring());
		Harness.moveTo(Harness.car(name), new Vector3(0, 0, 30));
		Harness.run(1f);
	}

	// Ring mode - the ring sits on a RinguLocation; a touching car scores 1, the ring moves, the new lead is announced.
	[Fact]
	public void aCarTouchingTheRingScoresAPointMovesTheRingAndIsAnnouncedAsLeader()
	{
		PUNRaceManager race = Harness.race(4, 2);
		Vector3 spot = ring();
		Assert.Contains(Harness.all<RinguLocation>(), l => l.transform.position == spot);
		Harness.moveTo(Harness.car("Player0"), spot);
		Harness.run(0.5f);
		Assert.Contains("Player0</color> 1 Points!", Harness.scoreboard(race));
		Assert.NotEqual(spot, ring());
		Assert.Contains(Harness.all<RinguLocation>(), l => l.transform.position == ring());
		Assert.Equal(1, Harness.clipsPlayed(race, "redLead"));
	}

	// The ring moves farther than a bot drives in its 1 s cooldown, so a lone bot keeps scoring to the limit.
	[Fact]
	public void aLoneBotTakesTheRingUpToTheLimit()
	{
		PUNRaceManager race = Harness.race(4, 1, 1);
		for (int i = 0; i < 3600 && !race.isGameOver(); i++)
		{
			Host.step(Match.FRAME);
		}
		Assert.Contains("Roboto AI</color> 10 Points!", Harness.scoreboard(race));
	}

	[Fact]
	public void theRingIgnoresEveryCarForASecondAfterAPoint()
	{
		PUNRaceManager race = Harness.race(4, 2);
		GameObject other = Harness.car("Player1");
		Harness.moveTo(Harness.car("Player0"), ring());
		Vector3 spot = ring();
		Harness.moveTo(other, spot);
		Assert.Contains("Player1</color> 0 Points!", Harness.scoreboard(race));
		Assert.Equal(spot, ring());
		Harness.run(1f);
		Harness.moveTo(other, new Vector3(0, 0, 30));
		Harness.moveTo(other, spot);
		Assert.Contains("Player1</color> 1 Points!", Harness.scoreboard(race));
		Assert.NotEqual(spot, ring());
	}

	[Fact]
	public void theRingVisitsEveryLocationOnceBeforeAnyRepeats()
	{
		Harness.race(4);
		int count = Harness.all<RinguLocation>().Length;
		List<Vector3> visited = new List<Vector3>();
		for (int i = 0; i < 2 * count; i++)
		{
			visited.Add(ring());
			take("Player0");
		}
		for (int round = 0; round < 2; round++)
		{
			Assert.All(Harness.all<RinguLocation>(), l => Assert.Contains(l.transform.position, visited.Skip(round * count).Take(count)));
		}
	}

	[Fact]
	public void onlyAChangeOfLeaderIsAnnounced()
	{
		PUNRaceManager race = Harness.race(4, 2);
		string[] takers = { "Player0", "Player0", "Player1", "Player1", "Player1" };
		int[] blue = { 0, 0, 0, 0, 1 };
		for (int i = 0; i < takers.Length; i++)
		{
			take(takers[i]);
			Assert.Equal(1, Harness.clipsPlayed(race, "redLead"));
			Assert.Equal(blue[i], Harness.clipsPlayed(race, "blueLead"));
		}
	}
}
