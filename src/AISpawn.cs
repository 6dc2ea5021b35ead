/*
 * Spawns one networked AI car per component and respawns it each time recreateCar is called, until
 * its lives run out. init names the bot and starts the first spawn at once. recreateCar either
 * schedules createAI after a delay or marks the bot dead and broadcasts its elimination. The lives
 * count arrives through the BaseGameManager event, which stays subscribed while the component is
 * enabled.
 */
using System;
using UnityEngine;
using System.Collections;

public class AISpawn : MonoBehaviour
{
	string m_aiName;
	string[] aiNames = new string[]{"Roboto","Killbot","Slicer","Black Knight","Riddler"};
	private int m_spawnIndex;
	private PhotonView m_view;
	public Transform[] m_spawnLocaitons;
	private Color[] m_colors = new Color[]{Color.red, Color.blue};
	private int m_aiDifficulty;
	private string m_robotName;
	private int m_nomLives;
	private int m_carLayer;
	private int m_odd;
	private int m_spawnTime;
	private bool m_dead;
	private bool m_dummyAI;

	public bool isDead()
	{
		return m_dead;
	}

	public void OnDisable()
	{
		BaseGameManager.onSetNomLives -= onSetNomLives;
	}

	public void OnEnable()
	{
		BaseGameManager.onSetNomLives += onSetNomLives;
	}

	/// <summary>
	/// Until this event fires, m_nomLives stays 0, so in Elimination mode the first recreateCar
	/// call eliminates the bot.
	/// </summary>
	public void onSetNomLives(int nomLives)
	{
		m_nomLives = nomLives;
	}

	[PunRPC]
	public void setCarLayer(int carlayer,int evenOdd)
	{
		m_carLayer = carlayer;
		m_odd = evenOdd;
	}

	public void init(string aiName, Transform[] spawnLocaitons,int spawnIndex, int aiDifficulty, bool dummyAI)
	{
		m_aiName = aiName;
		// spawnIndex must be below the five entries of aiNames, and it also picks the first spawn
		// point.
		string name = aiNames[spawnIndex];
		if (dummyAI) 
		{
			name = "DUMMY";
		}
		m_dummyAI = dummyAI;

		m_robotName = name + " AI";
		m_spawnIndex = spawnIndex;
		m_spawnLocaitons = spawnLocaitons;
		m_aiDifficulty = aiDifficulty;
		m_view = gameObject.GetComponent<PhotonView>();
		StartCoroutine(createAI(0));
	}

	public void recreateCar(float respawnTime)
	{
		PUNRaceManager raceManager = (PUNRaceManager)FindObjectOfType (typeof(PUNRaceManager));
		// && binds before ||, so the bot respawns in any non-Elimination mode, or in Elimination
		// while more than one life is left; starting at 3 lives, the first two calls respawn it (3
		// to 2, 2 to 1) and the third eliminates it.
		bool createAgain = m_nomLives > 1 && raceManager.mode == PUNRaceManager.GameMode.Elimination || raceManager.mode != PUNRaceManager.GameMode.Elimination;
		if (createAgain) 
		{
			StartCoroutine(createAI(respawnTime));

			m_nomLives--;
		}
		else 
		{
			m_dead = true;
			m_view.RPC ("playerEliminatedRPC", PhotonTargets.All,new object[]{m_robotName,true});
		}
	}

	public IEnumerator createAI(float repsawnTime)
	{
		yield return new WaitForSeconds (repsawnTime);

		PUNRaceManager raceManager = (PUNRaceManager)FindObjectOfType (typeof(PUNRaceManager));
		if(raceManager && !raceManager.isGameOver())
		{
			int index = UnityEngine.Random.Range (0, m_spawnLocaitons.Length);
			// A zero delay, as from init, reuses the bot's own spawn slot; any delay picks a
			// random slot.
			if (repsawnTime == 0) 
			{
				index = m_spawnIndex;
			}

			GameObject car = null;	
			if(m_dummyAI) 
			{
				car = PhotonNetwork.Instantiate ("DummyAI"
					,m_spawnLocaitons [index].position
					,Quaternion.identity, 0);
			}
			else 
			{
				car = PhotonNetwork.Instantiate ("AICar"
					,m_spawnLocaitons [index].position
					,Quaternion.identity, 0);
			}

			ExampleAIController controller = car.GetComponent<ExampleAIController> ();
			if(controller)
			{
				controller.setAIDifficulty (m_aiDifficulty);
			}

			Player player = car.GetComponent<Player> ();
			player.setName(m_robotName);

			BaseGameManager.setCarColor (m_robotName, car, m_spawnIndex + 5);

			m_spawnTime++;
			car.GetComponent<PlayerHealth> ().aiSpawn = this;
		}
	}
}
