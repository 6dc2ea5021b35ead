using UnityEngine;

/// <summary>
/// Marks a car's weapon and its slot in Player's weapon list.
/// </summary>
public class GunIndexer : MonoBehaviour
{
	public int gunIndex;
}
