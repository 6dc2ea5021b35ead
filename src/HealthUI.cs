using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the car's health and boost on its bars.
/// </summary>
public class HealthUI : MonoBehaviour
{
	public Scrollbar healthBar;
	public Scrollbar boostBar;
	private PlayerHealth m_health;

	public void setCar(GameObject car)
	{
		m_health = car.GetComponent<PlayerHealth>();
	}

	void Update()
	{
		if (m_health)
		{
			healthBar.size = m_health.getHealthAsScalar();
			boostBar.size = m_health.getBoostScalar();
		}
	}
}
