// Test helpers: a fresh engine for each test, matches started the way the example starts them.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
	public static void fresh()
	{
		Host.reset();
		Host.log = TextWriter.Null;
		Scenes.dummyAI = false;
		PUNRaceManager.SINGLE_PLAYER_CAMPAIGN = false;
		PUNRaceManager.SCENARIO_INDEX = 1;
		Scenes.register();
	}

	// A match from the menu, stepped until the race is on (GO!).
	public static PUNRaceManager race(int mode, int humans = 1, int bots = 0, int difficulty = 1, int length = 0)
	{
		fresh();
		Match.setup(mode, humans, bots, difficulty, length, false);
		PUNRaceManager race = Match.start(humans, 0);
		run(4.5f);
		return race;
	}

	public static void run(float seconds) { Host.run(seconds); }

	public static T find<T>() where T : Object { return (T)Object.FindObjectOfType(typeof(T)); }
	public static T[] all<T>() where T : Object { return (T[])Object.FindObjectsOfType(typeof(T)); }
	public static GameObject car(string name) { return GameObject.Find(name); }
}
