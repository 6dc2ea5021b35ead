// Group D helpers: objects built as a scene holds them, and the clips a source played.
using System;
using System.Linq;
using UnityEngine;

public static class GroupD
{
	public const float F = 1f / 60f;

	// Components get their fields while inactive, so Awake and OnEnable see them.
	public static GameObject make(string name, Transform parent, Action<GameObject> setup, params Type[] types)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.SetParent(parent, false);
		foreach (Type t in types)
		{
			go.AddComponent(t);
		}
		if (setup != null)
		{
			setup(go);
		}
		go.SetActive(true);
		return go;
	}

	// An object whose last component is T, set up through T.
	public static T add<T>(string name, Action<T> setup, params Type[] before) where T : Component
	{
		return make(name, null, g => setup(g.GetComponent<T>()), before.Concat(new[] { typeof(T) }).ToArray()).GetComponent<T>();
	}

	public static AudioClip[] clips(params string[] names) { return names.Select(n => AudioClip.Create(n, 44100, 1, 44100, false)).ToArray(); }

	// Clip names played from `from` on, set number cut: "firstBlood1" -> "firstBlood".
	public static string[] played(AudioSource a, int from) { return a.playedClips.Skip(from).Select(c => c.name.TrimEnd("0123456789".ToCharArray())).ToArray(); }

	// DynamicMusic's and Jukebox's lasting music source.
	public static AudioSource music { get { return GameObject.Find("New Game Object").GetComponent<AudioSource>(); } }
}
