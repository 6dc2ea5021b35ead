using UnityEngine;

/// <summary>
/// Saved progress (upgrades, experience, campaign level) and layer helpers.
/// </summary>
public static class Misc
{
	public const int MAX_LEVELS = 4;
	private const int EXP_PER_LEVEL = 100;

	private static string upgradeKey(int stat, int carIndex)
	{
		return "UPGRADE_" + carIndex + "_" + stat;
	}

	public static int getUpgradeLevel(int stat, int carIndex)
	{
		return PlayerPrefs.GetInt(upgradeKey(stat, carIndex), 0);
	}

	public static void increaseUpgradeLevel(int stat, int carIndex)
	{
		int level = getUpgradeLevel(stat, carIndex);
		if (level < MAX_LEVELS - 1)
		{
			PlayerPrefs.SetInt(upgradeKey(stat, carIndex), level + 1);
		}
	}

	public static void SetLayerRecursively(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++)
		{
			SetLayerRecursively(t.GetChild(i).gameObject, layer);
		}
	}

	/// <summary>
	/// Objects called name keep their layer; their children are still visited.
	/// </summary>
	public static void SetLayerRecursivelyIfNotNamed(GameObject go, int layer, string name)
	{
		if (go.name != name)
		{
			go.layer = layer;
		}
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++)
		{
			SetLayerRecursivelyIfNotNamed(t.GetChild(i).gameObject, layer, name);
		}
	}

	public static void addExp(int n)
	{
		PlayerPrefs.SetInt("EXP", PlayerPrefs.GetInt("EXP", 0) + n);
	}

	/// <summary>
	/// Returns the level (1 at 0 exp, one more every 100 exp); currentExp is the exp within that
	/// level and nextLevelExp the exp the level takes to complete.
	/// </summary>
	public static int calculateExp(out int currentExp, out int nextLevelExp)
	{
		int exp = PlayerPrefs.GetInt("EXP", 0);
		currentExp = exp % EXP_PER_LEVEL;
		nextLevelExp = EXP_PER_LEVEL;
		return exp / EXP_PER_LEVEL + 1;
	}

	public static void setMaxLevel(int scenario)
	{
		if (scenario > PlayerPrefs.GetInt("MAX_LEVEL", 0))
		{
			PlayerPrefs.SetInt("MAX_LEVEL", scenario);
		}
	}
}
