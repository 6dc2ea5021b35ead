/*
 * Keeps a slider and its percentage label in step with a PlayerPrefs float and forwards each value
 * to updateMixerValuesCBF receivers on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderSetter : MonoBehaviour {
	public Slider tog;
	public string property ="BLOOM";
	public Text text0;
	public int defaultValue = 1;
	public void Start () {
		// The int default is converted to float; tog must be assigned, since it is set without a
		// check.
		float val = PlayerPrefs.GetFloat(property, defaultValue);
		tog.value = val;
		if(text0)
		{
			// The cast truncates, so 0.756 shows as "75 %" after the property name and a colon.
			int percentage = (int)(val * 100.0f);
			text0.text = property + ":" +percentage + " %";
		}
		updateMixerValues(val);
	}
	
	public void toggleProperty(Slider slider)
	{
		if(slider)
		{
			float value = slider.value; 
			PlayerPrefs.SetFloat(property, value);
			int percentage = (int)(value * 100.0f);
			if(text0)
			{
				text0.text = property + ":" +percentage + " %";
			}
			updateMixerValues(value);
		}
	}

	public void updateMixerValues(float ival)
	{
		gameObject.SendMessage("updateMixerValuesCBF", ival, SendMessageOptions.DontRequireReceiver);
	}
}
