/*
 * Draws the current Photon ping as a label at the screen's top-left.
 */
using UnityEngine;
using InaneGames;

public class NetworkInfo : MonoBehaviour
{
	void OnGUI()
	{
		GUI.Label(new Rect(10,10, 100, 20), "Ping: " + PhotonNetwork.GetPing());
	}
}
