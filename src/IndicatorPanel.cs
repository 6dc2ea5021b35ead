using UnityEngine;

/// <summary>
/// Holds only a camera: the race scene sets the main camera, the prefab leaves it null.
/// </summary>
public class IndicatorPanel : MonoBehaviour
{
	public Camera m_Camera;
}
