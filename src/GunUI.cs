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
			// The gun that never runs out (negative ammo) shows no count.
			int ammo = player.getWeaponAmmo();
			m_text.text = ammo < 0 ? string.Empty : ammo.ToString();
		}
	}
}
