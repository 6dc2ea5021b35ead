using UnityEngine;

public class PUNMenu : MonoBehaviour
{
	public static bool BACK_TO_SINGLE_PLAYER;

	public void CallLoadRace()
	{
		// Scene 1 is the first race arena.
		PhotonNetwork.LoadLevel(1);
	}
}
