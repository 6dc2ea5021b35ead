// Stand-in for the Rewired input plug-in: one pad per player, whose axes and buttons the host sets.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public static class ReInput
	{
		public static readonly PlayerHelper players = new PlayerHelper();
	}

	public sealed class PlayerHelper
	{
		internal Dictionary<int, Player> m_players = new Dictionary<int, Player>();

		public Player GetPlayer(int playerId)
		{
			Player p;
			if (!m_players.TryGetValue(playerId, out p))
			{
				p = new Player();
				m_players[playerId] = p;
			}
			return p;
		}
	}

	public class Player
	{
		internal Dictionary<string, float> m_axes = new Dictionary<string, float>();
		internal HashSet<string> m_held = new HashSet<string>();
		internal Dictionary<string, int> m_pressedFrame = new Dictionary<string, int>();

		public float GetAxis(string actionName)
		{
			float v;
			return m_axes.TryGetValue(actionName, out v) ? v : 0f;
		}

		public bool GetButton(string actionName) { return m_held.Contains(actionName) || GetButtonDown(actionName); }

		public bool GetButtonDown(string actionName)
		{
			int frame;
			return m_pressedFrame.TryGetValue(actionName, out frame) && frame == Time.frameCount;
		}
	}
}
