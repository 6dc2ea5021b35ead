/*
 * Runs a frame-driven spawn cycle: spawn one networked object, wait cooldownTime, and repeat until
 * unitsToSpawn are out, then wait reloadTime and refill the count.
 */
using UnityEngine;

public class TruckSpawner : MonoBehaviour
{
	public enum State
	{
		SPAWN,
		RELOAD,
		COOLDOWN
	}

	/// <summary>
	/// Defaults to SPAWN, the first enum value, so the first Update spawns immediately.
	/// </summary>
	private State m_state;

	public GameObject objectToSpawn; 
	public float cooldownTime = 3;
	private float m_cooldownTime;
	public float reloadTime;
	private float m_reloadTime;
	public int unitsToSpawn = 3;
	private int m_unitsToSpawn;

	public void Awake()
	{
		m_unitsToSpawn = unitsToSpawn;
	}

	public void handleSpawn()
	{	
		// With no objectToSpawn the count never drops, so the cycle alternates between spawn and
		// cooldown without creating anything.
		if (objectToSpawn) 
		{
			PhotonNetwork.Instantiate (objectToSpawn.name, transform.position, Quaternion.identity, 0);
			m_unitsToSpawn--;
		}
		if(m_unitsToSpawn <= 0)
		{
			m_reloadTime = reloadTime;
			m_state = State.RELOAD;
		}
		else
		{
			m_cooldownTime = cooldownTime;
			m_state = State.COOLDOWN;
		}
	}

	public void handleReload()
	{
		m_reloadTime -= Time.deltaTime;
		if (m_reloadTime < 0) 
		{
			m_unitsToSpawn = unitsToSpawn;
			m_state = State.SPAWN;
		}
	}

	public void handleCooldown()
	{
		m_cooldownTime -= Time.deltaTime;
		if(m_cooldownTime < 0)
		{
			m_state = State.SPAWN;
		}
	}

	void Update()
	{
		switch(m_state)
		{
		case State.COOLDOWN:
			handleCooldown ();
			break;
		case State.RELOAD:
			handleReload ();
			break;
		case State.SPAWN:
			handleSpawn ();
			break;
		}
	}
}
