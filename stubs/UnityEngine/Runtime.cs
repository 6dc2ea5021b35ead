// Stand-in for the Unity engine's runtime services: Time, Application, Resources, PlayerPrefs, Input, Screen, Cursor, Debug.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static float s_time;
		internal static float s_deltaTime;
		internal static float s_realtime;
		internal static float s_levelLoadTime;
		internal static bool s_inFixedUpdate;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;

		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_inFixedUpdate ? fixedDeltaTime * timeScale : s_deltaTime; } }
		public static float realtimeSinceStartup { get { return s_realtime; } }
		public static float timeSinceLevelLoad { get { return s_time - s_levelLoadTime; } }

		internal static void reset()
		{
			s_time = s_deltaTime = s_realtime = s_levelLoadTime = 0;
			s_inFixedUpdate = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}

	public static class Application
	{
		internal static int s_loadedLevel;
		internal static List<string> s_openedURLs = new List<string>();

		public static int loadedLevel { get { return s_loadedLevel; } }

		public static string loadedLevelName
		{
			get
			{
				string name;
				return Engine.s_sceneNames.TryGetValue(s_loadedLevel, out name) ? name : string.Empty;
			}
		}

		public static int levelCount { get { return Engine.s_sceneBuilders.Count; } }

		// Takes effect at the end of the frame.
		public static void LoadLevel(int index) { Engine.loadLevel(index); }

		/// <summary>
		/// Only records the URL in s_openedURLs, whereas Unity's Application.OpenURL hands it to
		/// the system to open.
		/// </summary>
		public static void OpenURL(string url) { s_openedURLs.Add(url); }
	}

	public static class Resources
	{
		internal static Dictionary<string, Func<Object>> s_makers = new Dictionary<string, Func<Object>>();
		internal static Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object obj;
			if (s_loaded.TryGetValue(path, out obj))
			{
				return obj;
			}
			Func<Object> make;
			if (!s_makers.TryGetValue(path, out make))
			{
				return null;
			}
			bool asset = Engine.buildingAsset;
			Engine.buildingAsset = true;
			try
			{
				obj = make();
			}
			finally
			{
				Engine.buildingAsset = asset;
			}
			obj.name = path.Substring(path.LastIndexOf('/') + 1);
			s_loaded[path] = obj;
			return obj;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object obj = Load(path);
			return systemTypeInstance.IsInstanceOfType(obj) ? obj : null;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this in-memory dictionary and are lost when the process ends, unlike
		/// Unity, which saves PlayerPrefs to disk.
		/// </summary>
		internal static Dictionary<string, object> s_values = new Dictionary<string, object>();

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetInt(string key, int value) { s_values[key] = value; }

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return s_values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static void SetFloat(string key, float value) { s_values[key] = value; }
	}

	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27
	}

	// Axis and key values are set by the host; a key pressed by the host is down for one frame.
	public static class Input
	{
		internal static Dictionary<string, float> s_axes = new Dictionary<string, float>();
		internal static HashSet<string> s_held = new HashSet<string>();
		internal static Dictionary<string, int> s_pressedFrame = new Dictionary<string, int>();

		public static float GetAxis(string axisName)
		{
			float v;
			return s_axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static bool GetButton(string buttonName) { return s_held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return downThisFrame(buttonName); }
		public static bool GetKey(string name) { return s_held.Contains(name); }
		public static bool GetKey(KeyCode key) { return s_held.Contains(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return downThisFrame(key.ToString()); }

		static bool downThisFrame(string name)
		{
			int frame;
			return s_pressedFrame.TryGetValue(name, out frame) && frame == Time.frameCount;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are plain fields fixed at 800 by 600 that any code can assign, whereas in Unity,
		/// Screen.width and Screen.height are read-only and report the real display size.
		/// </summary>
		public static int width = 800;
		public static int height = 600;
	}

	public enum CursorLockMode
	{
		None = 0,
		Locked = 1,
		Confined = 2
	}

	public enum CursorMode
	{
		Auto = 0,
		ForceSoftware = 1
	}

	public static class Cursor
	{
		public static CursorLockMode lockState;
		/// <summary>
		/// Setting these fields changes nothing on screen, whereas Unity's Cursor locks or hides
		/// the system cursor.
		/// </summary>
		public static bool visible = true;
	}

	public static class Debug
	{
		internal static System.IO.TextWriter s_log = Console.Error;

		public static void Log(object message) { s_log.WriteLine(message); }
		public static void LogError(object message) { s_log.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { s_log.WriteLine("Exception: " + exception); }
	}

	public struct LayerMask
	{
		internal static Dictionary<string, int> s_layers = new Dictionary<string, int>();

		public static int NameToLayer(string layerName)
		{
			int layer;
			return s_layers.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}
}
