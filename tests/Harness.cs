// Test helpers: a fresh engine for each test, matches started the way the example starts them, kills,
// cars put on a spot, objects built as a scene holds them, and what the announcer and music played.
using System;
using System.IO;
using System.Linq;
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

	// A match of one human and standing dummy bots, stepped until the race is on.
	public static PUNRaceManager dummyRace(int mode, int bots, int length = 0, bool campaign = false)
	{
		fresh();
		Scenes.dummyAI = true;
		PUNRaceManager.SINGLE_PLAYER_CAMPAIGN = campaign;
		PUNMenu.BACK_TO_SINGLE_PLAYER = false;
		Match.setup(mode, 1, bots, 1, length, false);
		PUNRaceManager race = Match.start(1, 0);
		run(4.5f);
		return race;
	}

	public static void run(float seconds) { Host.run(seconds); }

	public static T find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
	public static T[] all<T>() where T : UnityEngine.Object { return (T[])UnityEngine.Object.FindObjectsOfType(typeof(T)); }
	public static int count<T>() where T : UnityEngine.Object { return all<T>().Length; }
	public static GameObject car(string name) { return GameObject.Find(name); }
	public static PlayerHealth health(string car) { return Harness.car(car).GetComponent<PlayerHealth>(); }

	// A deadly hit from the killer, then the 3 s respawn and 2 s invulnerability pass.
	public static void kill(PlayerHealth victim, string killer, int killerLayer, bool byBot)
	{
		victim.damage(1000f, killer, killerLayer, byBot);
		run(5.1f);
	}

	// The car is put on the ground under the spot and the frames run until the triggers have fired.
	public static void moveTo(GameObject car, Vector3 spot)
	{
		car.transform.position = new Vector3(spot.x, 0, spot.z);
		run(0.1f);
	}

	public static string scoreboard(PUNRaceManager race) { return race.GetComponent<ScoreManager>().playerScoreText.text; }

	// How many of the race's announcer clips starting with the prefix were played.
	public static int clipsPlayed(PUNRaceManager race, string prefix)
	{
		return race.GetComponent<AudioSource>().playedClips.FindAll(c => c.name.StartsWith(prefix)).Count;
	}

	// Components get their fields while inactive, so Awake and OnEnable see them.
	public static GameObject make(string name, Transform parent, Action<GameObject> setup, params Type[] types)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.SetParent(parent, false);
		foreach (Type t in types)
		{
			go.AddComponent(t);
		}
		if (setup != null)
		{
			setup(go);
		}
		go.SetActive(true);
		return go;
	}

	// An object whose last component is T, set up through T.
	public static T add<T>(string name, Action<T> setup, params Type[] before) where T : Component
	{
		return make(name, null, g => setup(g.GetComponent<T>()), before.Concat(new[] { typeof(T) }).ToArray()).GetComponent<T>();
	}

	public static AudioClip[] clips(params string[] names) { return names.Select(n => AudioClip.Create(n, 44100, 1, 44100, false)).ToArray(); }

	// Clip names played from `from` on, set number cut: "firstBlood1" -> "firstBlood".
	public static string[] played(AudioSource a, int from) { return a.playedClips.Skip(from).Select(c => c.name.TrimEnd("0123456789".ToCharArray())).ToArray(); }

	// DynamicMusic's and Jukebox's lasting music source.
	public static AudioSource music { get { return GameObject.Find("New Game Object").GetComponent<AudioSource>(); } }
}
