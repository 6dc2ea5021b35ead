/*
 * On the master client, reads the bot count and AI difficulty from its own Photon custom
 * properties, copies them into every player's properties through a buffered RPC, and adds one
 * AISpawn component per bot to this object. When the master client changes, init runs again so the
 * new master spawns bots from the values it received.
 */
using UnityEngine; 
using System.Collections;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class AISpawner : Photon.PunBehaviour
{
	private PhotonView m_view;
	public bool dummyAI;
	public Transform[] spawnLocations;

	public void Awake()
	{
		m_view = gameObject.GetComponent<PhotonView> ();

		if (PhotonNetwork.isMasterClient) 
		{
			Hashtable hash = PhotonNetwork.player.customProperties;

			// Both keys must hold ints, or the casts throw.
			int nomBots = (int)hash["bots"];
			int difficulty = (int)hash["aiDifficulty"];
			m_view.RPC ("setNomBotsRPC", PhotonTargets.AllBuffered,new object[]{nomBots,difficulty});
			init ();
		} 
	}

	[PunRPC]
	public void setNomBotsRPC(int nomBots, int aiDifficulty)
	{
		PhotonPlayer[] photonPlayers = PhotonNetwork.playerList;
		foreach (PhotonPlayer p in photonPlayers) 
		{
			Hashtable tempHash = p.customProperties;
			tempHash ["bots"] = nomBots;
			tempHash["aiDifficulty"] = aiDifficulty;
			p.SetCustomProperties(tempHash);
		}
	}

	public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
	{
		init ();
	}

	public void init()
	{
		if (PhotonNetwork.isMasterClient) 
		{
			Hashtable hash = PhotonNetwork.player.customProperties;

			int nomBots = (int)hash ["bots"];
			int difficulty = (int)hash ["aiDifficulty"];
			Debug.Log ("NumberOFAI" + nomBots);
			for (int i = 0; i < nomBots; i++) 
			{
				AISpawn aiSpawn = gameObject.AddComponent<AISpawn> ();

				aiSpawn.init ("AI"+i,spawnLocations,i,difficulty,dummyAI);
			}
		}
	}
}
