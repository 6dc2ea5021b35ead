using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the ammo of the player's current weapon in the Text on this object.
/// </summary>
public class GunUI : MonoBehaviour
{
	public Player player;
	private Text m_text;

	void Awake()
	{
		m_text = GetComponent<Text>();
	}

	void Update()
	{
		if (player)
		{
			m_text.text = player.getWeaponAmmo().ToString();
		}
	}
}
