using UnityEngine;

/// <summary>
/// Camera blood effect: bloodAmount follows the car's lost health.
/// </summary>
public class BleedBehavior : MonoBehaviour
{
	public float bloodAmount;
	private PlayerHealth m_health;

	public void setCar(GameObject car)
	{
		m_health = car.GetComponent<PlayerHealth>();
	}

	void Update()
	{
		if (m_health)
		{
			bloodAmount = 1.0f - m_health.getHealthAsScalar();
		}
	}
}
