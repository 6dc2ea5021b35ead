/*
 * Holds spawn, lives, car and respawn fields for a networked car, and declares no methods.
 */
using UnityEngine;

public class CarManager : Photon.PunBehaviour {

	private int m_nomLives;
	public Transform[] m_spawnLocaitons;
	private int m_CarNumber;
	private PUNRaceManager m_raceManager;
	public Transform[] spawnPoints;
	public GameObject car;
	private string m_playerName;
	private int m_carIndex;
	float m_respawnTime = 3.0f;
}
