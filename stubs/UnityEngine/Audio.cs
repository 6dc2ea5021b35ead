// Stand-in for the Unity engine's audio: clips with a length, sources that play for that long, the mixer.
// Nothing is heard; the clips each source played are kept for the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		float m_length;

		public float length { get { return m_length; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_length = (float)lengthSamples / frequency;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		public float volume = 1f;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		public List<AudioClip> playedClips = new List<AudioClip>();
		bool m_playing;
		float m_playStart;

		public bool isPlaying
		{
			// Only loop and the clip length decide this, with pitch ignored, unlike Unity, where
			// pitch changes how long a clip takes to play.
			get { return m_playing && clip != null && (loop || Time.time - m_playStart < clip.length); }
		}

		public void Play()
		{
			m_playing = true;
			m_playStart = Time.time;
			if (clip != null)
			{
				playedClips.Add(clip);
			}
		}

		public void Stop() { m_playing = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null)
			{
				playedClips.Add(clip);
			}
		}
	}

	public class AudioListener : Behaviour
	{
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		Dictionary<string, float> m_values = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			m_values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) { return m_values.TryGetValue(name, out value); }
	}

	public class AudioMixerGroup : Object
	{
	}
}
