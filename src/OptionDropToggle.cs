/*
 * Loads the dropdown's selection from PlayerPrefs under property, defaulting to 2, and saves
 * changes back under the same key.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionDropToggle : MonoBehaviour {

	public Dropdown m_drop;
	public string property ="BLOOM";
	public int defaultProperty = 2;
	// Use this for initialization
	public void Start () {
		m_drop = gameObject.GetComponent<Dropdown>();
		if(m_drop)
		{
			m_drop.value = PlayerPrefs.GetInt(property, defaultProperty);
		}
	}
	
	public void toggleProperty(Dropdown drop)
	{
		// Saves the value of the dropdown passed in, not m_drop.
		PlayerPrefs.SetInt(property, drop.value);
	}
}
