/*
 * Writes a 0..1 input as a -80..0 value to a named mixer parameter.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioMixerChanger : MonoBehaviour {

	public AudioMixer mixer;
	public string volumeName = "SfxVolume";
	public int regVolume;

	void updateMixerValuesCBF (float val) {
		// Lerp clamps val, so 0.5 gives -40.
		float vol = Mathf.Lerp (-80, 0, val);

		Debug.Log ("updateMixer: " + vol);


		 if(mixer)
			mixer.SetFloat (volumeName, vol);

	}
}
