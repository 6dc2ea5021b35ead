/*
 * Keeps a toggle in step with a 1-or-0 PlayerPrefs int and forwards the value to any
 * updateMixerValuesCBF receiver on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionToggle : MonoBehaviour {
	public  Toggle tog;
	public string property ="BLOOM";
	public int defaultValue = 1;

	// Use this for initialization
	public void Start () {
		if(tog)
		{
			// Only a stored 1 shows as on; any other value, such as 2, shows off but is still
			// forwarded unchanged.
			tog.isOn = PlayerPrefs.GetInt(property, defaultValue) == 1;
		}
		updateMixerValues(PlayerPrefs.GetInt(property, defaultValue));
	}
	
	public void toggleProperty(Toggle tog)
	{
		int value = tog.isOn? 1 : 0;
		PlayerPrefs.SetInt(property, value);
		updateMixerValues(value);
	}

	public void updateMixerValues(int ival)
	{
		// DontRequireReceiver makes this a no-op when no component handles the message.
		gameObject.SendMessage("updateMixerValuesCBF", ival, SendMessageOptions.DontRequireReceiver);
	}
}
