using UnityEngine;

/// <summary>
/// Race camera: follows its target from behind at distance and height, looking at it.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;

	private Transform m_target;

	public Transform getTarget()
	{
		return m_target;
	}

	public void setTarget(Transform target)
	{
		m_target = target;
	}

	public float getDistance()
	{
		return distance;
	}

	void LateUpdate()
	{
		if (!m_target)
		{
			return;
		}

		// Eases the heading and height, then places the camera behind the target at distance.
		float angle = Mathf.LerpAngle(transform.eulerAngles.y, m_target.eulerAngles.y, rotationDamping * Time.deltaTime);
		float y = Mathf.Lerp(transform.position.y, m_target.position.y + height, heightDamping * Time.deltaTime);

		Vector3 pos = m_target.position - Quaternion.Euler(0f, angle, 0f) * Vector3.forward * distance;
		pos.y = y;
		transform.position = pos;
		transform.LookAt(m_target);
	}
}
