// Group C helpers: a car driven onto a spot, the scoreboard text, the announcer's clips.
using UnityEngine;

public static class Kart
{
	// The car is put on the ground under the spot and the frames run until the triggers have fired.
	public static void to(GameObject car, Vector3 spot)
	{
		car.transform.position = new Vector3(spot.x, 0, spot.z);
		Harness.run(0.1f);
	}

	public static string board(PUNRaceManager race) { return race.GetComponent<ScoreManager>().playerScoreText.text; }

	public static int clips(PUNRaceManager race, string prefix)
	{
		return race.GetComponent<AudioSource>().playedClips.FindAll(c => c.name.StartsWith(prefix)).Count;
	}
}
