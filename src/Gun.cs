using UnityEngine;

/// <summary>
/// Fires its projectile resource (a Rocket) from its muzzle, fireTime seconds apart. A negative
/// maxAmmo never runs out.
/// </summary>
public class Gun : MonoBehaviour
{
	public Color color;
	public string ownerName;
	public bool humanOwned;
	public float fireTime = 0.5f;
	public int projectilesPerShot = 1;
	public string projectileName = "Rocket";
	public Transform muzzle;
	public int maxAmmo = -1;
	// Gap between rockets fired side by side.
	public float projectileSpacing = 1.0f;

	private int m_ammo;
	private float m_nextFireTime;

	void Awake()
	{
		if (!muzzle)
		{
			muzzle = transform;
		}
		m_ammo = maxAmmo;
	}

	public void fire()
	{
		if (Time.time < m_nextFireTime || m_ammo == 0)
		{
			return;
		}
		m_nextFireTime = Time.time + fireTime;
		if (m_ammo > 0)
		{
			m_ammo--;
		}

		// Turrets and trucks have no reticle.
		Transform target = null;
		ReticleSystem2 reticle = GetComponentInParent<ReticleSystem2>();
		if (reticle)
		{
			target = reticle.GetTargetLocked();
		}

		for (int i = 0; i < projectilesPerShot; i++)
		{
			Vector3 offset = muzzle.right * ((i - (projectilesPerShot - 1) * 0.5f) * projectileSpacing);
			GameObject go = (GameObject)Instantiate(Resources.Load(projectileName), muzzle.position + offset, muzzle.rotation);
			go.layer = gameObject.layer;
			Rocket rocket = go.GetComponent<Rocket>();
			rocket.ownerName = ownerName;
			rocket.isOwnedByBot = !humanOwned;
			rocket.SetTarget(target);
			rocket.fire(muzzle.forward, 0f, PhotonNetwork.player);
		}
	}

	public void stopfire()
	{
	}

	public void refill()
	{
		m_ammo = maxAmmo;
	}

	public int getAmmoCount()
	{
		return m_ammo;
	}
}
