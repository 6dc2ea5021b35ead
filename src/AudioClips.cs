/*
 * Plays one clip from the audioClips array on a given AudioSource, choosing its index through a
 * ListPicker.
 */
using UnityEngine;
using InaneGames;


[System.Serializable]
public class AudioClips
{
	public AudioClip[] audioClips;
	private ListPicker m_listPicker;

	public void playClip(AudioSource source)
	{	
		if(m_listPicker == null)
		{
			// The picker is built on first use from the array length, so clips assigned after that
			// first play are not counted.
			m_listPicker = new ListPicker(audioClips.Length);
		}

		if(source){
			source.PlayOneShot(audioClips[m_listPicker.pickRandomIndex()]);
		}
	}
}
