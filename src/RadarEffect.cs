using UnityEngine;

/// <summary>
/// Marks the radar camera.
/// </summary>
public class RadarEffect : MonoBehaviour
{
}
