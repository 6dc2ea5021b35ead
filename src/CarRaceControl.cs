using UnityEngine;

/// <summary>
/// Element type of PUNRaceManager's car list; nothing adds to that list.
/// </summary>
public class CarRaceControl : MonoBehaviour
{
}
