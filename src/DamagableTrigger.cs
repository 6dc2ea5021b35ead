using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mine: a car entering its trigger sets it off, damaging every car within radius once.
/// </summary>
public class DamagableTrigger : MonoBehaviour
{
	public string WeaponName = "Mine";
	public float damage = 50.0f;
	public float radius = 5.0f;
	public string explosionName = "Explosion";

	private bool m_activated;

	public void OnTriggerEnter(Collider col)
	{
		if (col.GetComponentInParent<PlayerHealth>())
		{
			Activate();
		}
	}

	public void Activate()
	{
		// Mines set each other off through PlayerHealth.handleMine, which comes back here.
		if (m_activated)
		{
			return;
		}
		m_activated = true;

		List<PlayerHealth> hit = new List<PlayerHealth>();
		Collider[] cols = Physics.OverlapSphere(transform.position, radius);
		for (int i = 0; i < cols.Length; i++)
		{
			PlayerHealth health = cols[i].GetComponentInParent<PlayerHealth>();
			if (health && !hit.Contains(health))
			{
				hit.Add(health);
				// No owner: the victim counts as its own killer.
				health.photonView.RPC("GetShot", PhotonTargets.All, damage, health.gameObject.name, health.gameObject.layer, health.isBot, WeaponName);
			}
		}

		Object explosion = Resources.Load(explosionName);
		if (explosion)
		{
			Instantiate(explosion, transform.position, Quaternion.identity);
		}
		Destroy(gameObject);
	}
}
