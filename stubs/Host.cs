// Host controls for the stand-ins (not Unity API): what the engine, the input devices and the Photon server
// would do - register scenes and resources, step frames, set input, add remote players, reset between runs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public static class Host
{
	public class GuiCall
	{
		public Rect rect;
		public Texture texture;
		public string text;
		public float rotation;
	}

	public static void reset()
	{
		Engine.reset();
		Resources.s_makers.Clear();
		Resources.s_loaded.Clear();
		PlayerPrefs.s_values.Clear();
		Input.s_axes.Clear();
		Input.s_held.Clear();
		Input.s_pressedFrame.Clear();
		Rewired.ReInput.players.m_players.Clear();
		LayerMask.s_layers.Clear();
		GUI.s_calls.Clear();
		Analytics.s_events.Clear();
		Application.s_openedURLs.Clear();
		Application.s_loadedLevel = 0;
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
		ScoreFlash.s_messages.Clear();
		Physics.reset();
		Time.reset();
		PhotonNetwork.reset();
		UnityEngine.Random.InitState(0);
	}

	public static System.IO.TextWriter log
	{
		set { Debug.s_log = value; }
	}

	public static void addScene(int index, string name, Action build)
	{
		Engine.s_sceneBuilders[index] = build;
		Engine.s_sceneNames[index] = name;
	}

	// The object is made once, on its first load, as an asset outside the scene.
	public static void addResource(string path, Func<UnityEngine.Object> make) { Resources.s_makers[path] = make; }

	public static void setLayerName(string name, int layer) { LayerMask.s_layers[name] = layer; }
	public static void ignoreLayerCollision(int layer1, int layer2) { Physics.s_ignoredLayers.Add(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2)); }

	public static void loadScene(int index) { Engine.doLoadLevel(index); }

	public static void step(float deltaTime) { Engine.step(deltaTime); }

	public static void run(float seconds)
	{
		for (float t = 0; t < seconds; t += 1f / 60f)
		{
			Engine.step(1f / 60f);
		}
	}

	public static List<GuiCall> guiCalls { get { return GUI.s_calls; } }
	public static List<string> scoreFlashes { get { return ScoreFlash.s_messages; } }
	public static List<KeyValuePair<string, Dictionary<string, object>>> analyticsEvents { get { return Analytics.s_events; } }
	public static List<string> openedURLs { get { return Application.s_openedURLs; } }
	// The RPCs this client sent online to other clients, as "method(arg, ...)".
	public static List<string> sentRPCs { get { return PhotonNetwork.s_sent; } }

	// Input: axes stay until changed, a press is down during the next frame.
	public static void setAxis(string name, float value) { Input.s_axes[name] = value; }
	public static void holdKey(string name, bool held) { if (held) Input.s_held.Add(name); else Input.s_held.Remove(name); }
	public static void pressKey(string name) { Input.s_pressedFrame[name] = Time.frameCount + 1; }
	public static void setPadAxis(int player, string name, float value) { Rewired.ReInput.players.GetPlayer(player).m_axes[name] = value; }

	public static void holdPadButton(int player, string name, bool held)
	{
		HashSet<string> buttons = Rewired.ReInput.players.GetPlayer(player).m_held;
		if (held) buttons.Add(name); else buttons.Remove(name);
	}

	public static void pressPadButton(int player, string name) { Rewired.ReInput.players.GetPlayer(player).m_pressedFrame[name] = Time.frameCount + 1; }

	// The Photon server: connect online, players joining and leaving, the master switching, the round trip.
	public static void connect() { PhotonNetwork.s_connected = true; }
	public static void setPing(int milliseconds) { PhotonNetwork.s_ping = milliseconds; }

	public static PhotonPlayer addRemotePlayer(string name)
	{
		int id = 1;
		foreach (PhotonPlayer p in PhotonNetwork.s_players)
		{
			id = Math.Max(id, p.ID + 1);
		}
		PhotonPlayer player = new PhotonPlayer(id, name);
		PhotonNetwork.s_players.Add(player);
		Engine.broadcast("OnPhotonPlayerConnected", player);
		return player;
	}

	public static void removeRemotePlayer(PhotonPlayer player)
	{
		PhotonNetwork.s_players.Remove(player);
		// As PUN does by default, the leaver's networked objects go with them.
		foreach (PhotonView view in (PhotonView[])UnityEngine.Object.FindObjectsOfType(typeof(PhotonView)))
		{
			if (view.ownerId == player.ID)
			{
				UnityEngine.Object.Destroy(view.gameObject);
			}
		}
		Engine.broadcast("OnPhotonPlayerDisconnected", player);
		if (PhotonNetwork.masterClient == player)
		{
			setMasterClient(PhotonNetwork.s_players[0]);
		}
	}

	public static void setMasterClient(PhotonPlayer player)
	{
		PhotonNetwork.masterClient = player;
		Engine.broadcast("OnMasterClientSwitched", player);
	}

	public static GameObject spawnAs(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
	{
		return PhotonNetwork.instantiate(owner, prefabName, position, rotation);
	}
}
