// Helpers for the group B tests: races with standing dummy bots, kills through PlayerHealth.
using UnityEngine;

public static class GroupB
{
	public static PUNRaceManager race(int mode, int bots, int length = 0, bool campaign = false)
	{
		Harness.fresh();
		Scenes.dummyAI = true;
		PUNRaceManager.SINGLE_PLAYER_CAMPAIGN = campaign;
		PUNMenu.BACK_TO_SINGLE_PLAYER = false;
		Match.setup(mode, 1, bots, 1, length, false);
		PUNRaceManager race = Match.start(1, 0);
		Harness.run(4.5f);
		return race;
	}

	public static PlayerHealth health(string car) { return Harness.car(car).GetComponent<PlayerHealth>(); }

	// A deadly hit from the killer, then the 3 s respawn and 2 s invulnerability pass.
	public static void kill(PlayerHealth victim, string killer, int killerLayer, bool byBot)
	{
		victim.damage(1000f, killer, killerLayer, byBot);
		Harness.run(5.1f);
	}

	public static int count<T>() where T : Object { return Harness.all<T>().Length; }
}
