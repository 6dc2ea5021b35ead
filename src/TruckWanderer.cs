/*
 * Drives a NavMeshAgent between randomly chosen RinguLocation objects, picking a new one once
 * within 5 units of the current target. Meanwhile it aims its gun at the object named Player0 and
 * fires every frame.
 */
using UnityEngine;

public class TruckWanderer : MonoBehaviour
{
	private RinguLocation[] ringus;
	private Transform[] locations;
	private Vector3 m_targetLocation;
	public NavMeshAgent agent;
	private bool m_hasPos = false;
	public Gun gun;
	private GameObject m_playerGO;

	public void Start()
	{
		ringus = (RinguLocation[])FindObjectsOfType (typeof(RinguLocation));

		getNewLocation ();
	}

	public void getNewLocation()
	{
		// Needs at least one RinguLocation; with none, Range returns 0 and the index throws.
		int index = UnityEngine.Random.Range (0, ringus.Length);

		m_targetLocation = ringus[index].transform.position;
		m_hasPos = true;

		agent.destination = m_targetLocation;
	}

	/// <summary>
	/// Tries up to 30 random points within range and returns the first lying within 1 unit of the
	/// NavMesh; otherwise it returns false and Vector3.zero.
	/// </summary>
	bool RandomPoint(Vector3 center, float range, out Vector3 result) {
		for (int i = 0; i < 30; i++) {
			Vector3 randomPoint = center + UnityEngine.Random.insideUnitSphere * range;
			NavMeshHit hit;
			if (NavMesh.SamplePosition(randomPoint, out hit, 1.0f, NavMesh.AllAreas)) {
				result = hit.position;
				return true;
			}
		}
		result = Vector3.zero;
		return false;
	}

	private void Update () 
	{

		if(m_playerGO == null)
		{
			m_playerGO = GameObject.Find ("Player0");
		}

		if(m_playerGO && gun)
		{
			Vector3 lookatPos = m_playerGO.transform.position;
			lookatPos.y = transform.position.y;

			gun.gameObject.transform.LookAt(lookatPos);
			gun.fire();
		}

		if ((transform.position - m_targetLocation).magnitude < 5) 
		{
			getNewLocation ();
		}
	}
}
