// The menu choices a player makes, done the way the menu would: the local player's properties for the
// match, then Play and each local player's confirm on the car-select screen, which loads the first race.
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class Match
{
	public const float FRAME = 1f / 60f;

	public static void setup(int mode, int humans, int bots, int difficulty, int length, bool randomize)
	{
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.player.name = "Player";
		Hashtable props = new Hashtable();
		props["humanPlayers"] = humans;
		props["gameMode"] = mode;
		props["bots"] = bots;
		props["aiDifficulty"] = difficulty;
		props["gameLength"] = length;
		props["randomizeModes"] = randomize;
		PhotonNetwork.player.SetCustomProperties(props);
	}

	// carSteps pushes player 0's stick that many cars to the right before confirming.
	public static PUNRaceManager start(int humans, int carSteps)
	{
		Host.loadScene(0);
		Host.step(FRAME);
		((CarSelectionMenu)Object.FindObjectOfType(typeof(CarSelectionMenu))).Init();
		Host.step(FRAME);
		for (int i = 0; i < carSteps; i++)
		{
			Host.setPadAxis(0, "TurnCar", 1f);
			Host.step(FRAME);
			Host.setPadAxis(0, "TurnCar", 0f);
			Host.step(FRAME);
		}
		for (int i = 0; i < humans; i++)
		{
			Host.pressPadButton(i, "FireGun");
		}
		for (int i = 0; i < 10 && Application.loadedLevel == 0; i++)
		{
			Host.step(FRAME);
		}
		return (PUNRaceManager)Object.FindObjectOfType(typeof(PUNRaceManager));
	}
}
