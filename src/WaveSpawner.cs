using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grand prix waves: the master spawns each wave at the spawn points once the last one is gone.
/// </summary>
public class WaveSpawner : MonoBehaviour
{
	public Wave[] waves;
	public Transform[] spawnPoints;

	private int m_wavesSpawned;
	private List<GameObject> m_alive = new List<GameObject>();

	void Update()
	{
		if (PhotonNetwork.isMasterClient && m_wavesSpawned < waves.Length && isWaveCleared())
		{
			spawnWave(waves[m_wavesSpawned]);
			m_wavesSpawned++;
		}
	}

	private void spawnWave(Wave wave)
	{
		m_alive.Clear();
		for (int i = 0; i < wave.objectsToSpawn.Length; i++)
		{
			Transform point = spawnPoints[i % spawnPoints.Length];
			m_alive.Add(PhotonNetwork.Instantiate(wave.objectsToSpawn[i].name, point.position, point.rotation, 0));
		}
	}

	private bool isWaveCleared()
	{
		for (int i = 0; i < m_alive.Count; i++)
		{
			if (m_alive[i])
			{
				return false;
			}
		}
		return true;
	}

	public int getWavesToGo()
	{
		return waves.Length - m_wavesSpawned;
	}

	public bool getGameOver()
	{
		return m_wavesSpawned >= waves.Length && isWaveCleared();
	}
}
