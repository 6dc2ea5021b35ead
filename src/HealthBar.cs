using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar over a car; shows the car's name.
/// </summary>
public class HealthBar : MonoBehaviour
{
	public void setName(string name)
	{
		GetComponentInChildren<Text>().text = name;
	}
}
