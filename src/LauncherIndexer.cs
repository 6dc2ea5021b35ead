using UnityEngine;

/// <summary>
/// Marks a car's launcher and its slot in Player's launcher list.
/// </summary>
public class LauncherIndexer : MonoBehaviour
{
	public int index;
}
