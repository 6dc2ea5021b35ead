/*
 * Every 3 seconds, after a 3-second delay, targets the nearest PlayerHealth on another layer,
 * turns the gun toward it at turret height and fires.
 */
using UnityEngine;

public class Turret : MonoBehaviour
{
	private Transform m_target;
	public Gun gun;

	void Start () 
	{
		InvokeRepeating("customUpdate", 3f, 3f);
	}

	Transform getTarget()
	{
		PlayerHealth[] playerHealths = (PlayerHealth[])FindObjectsOfType (typeof(PlayerHealth));

		Transform target = null;
		float minDist = Mathf.Infinity;

		for(int i = 0; i < playerHealths.Length; i++)
		{
			float dist = (playerHealths[i].transform.position - transform.position).magnitude;
			// Objects on the turret's own layer are skipped; with no other candidates the target
			// stays null and nothing fires.
			if(dist < minDist && this.gameObject.layer != playerHealths[i].transform.gameObject.layer)
			{
				target = playerHealths[i].transform;
				minDist = dist;
			}
		}
	
		return target;
	}

	void customUpdate ()
	{
		m_target = getTarget ();

		if(m_target && gun)
		{
			Vector3 lookatPos = m_target.transform.position;
			lookatPos.y = transform.position.y;

			gun.gameObject.transform.LookAt(lookatPos);
			gun.fire();
		}
	}
}
