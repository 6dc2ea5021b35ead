/*
 * Static events that game code raises through the matching static methods, each of which checks
 * for a null delegate first, so raising an event with no subscribers does nothing instead of
 * throwing. Because the events are static, subscriptions outlive any one object or scene, and a
 * handler stays attached until it unsubscribes.
 */
using UnityEngine;

/// <summary>
/// Game-wide events; each raiser calls its event only when something has subscribed.
/// </summary>
public static class BaseGameManager
{
	public delegate void OnSetNomLives(int nomLives);
	public static event OnSetNomLives onSetNomLives;

	public delegate void OnSetCarColor(string playerName, GameObject car, int carIndex);
	public static event OnSetCarColor onSetCarColor;

	public delegate void OnGameOver();
	public static event OnGameOver onGameOver;

	public delegate void OnSetKillStreak(int kills);
	public static event OnSetKillStreak onSetKillStreak;

	public delegate void OnPlayerSpawn(string playerName, int layer);
	public static event OnPlayerSpawn onPlayerSpawn;

	public delegate void OnPlayerHeal(PhotonPlayer player, float val);
	public static event OnPlayerHeal onPlayerHeal;

	public delegate void OnPlayerDieWithFlag();
	public static event OnPlayerDieWithFlag onPlayerDieWithFlag;

	public static void setNomLives(int nomLives)
	{
		if (onSetNomLives != null)
		{
			onSetNomLives(nomLives);
		}
	}

	public static void setCarColor(string playerName, GameObject car, int carIndex)
	{
		if (onSetCarColor != null)
		{
			onSetCarColor(playerName, car, carIndex);
		}
	}

	/// <summary>
	/// Handlers run in the order they subscribed; if one throws, the ones after it are not called.
	/// </summary>
	public static void gameOver()
	{
		if (onGameOver != null)
		{
			onGameOver();
		}
	}

	public static void setKillStreak(int kills)
	{
		if (onSetKillStreak != null)
		{
			onSetKillStreak(kills);
		}
	}

	public static void playerSpawn(string playerName, int layer)
	{
		if (onPlayerSpawn != null)
		{
			onPlayerSpawn(playerName, layer);
		}
	}

	public static void playerDieWithFlag()
	{
		if (onPlayerDieWithFlag != null)
		{
			onPlayerDieWithFlag();
		}
	}
}
