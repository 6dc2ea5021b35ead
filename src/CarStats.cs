using System;
using UnityEngine;

// This class holds the raw values to use for the vehicle level stats (NOT the upgraded ones, just
// the default ones). It knows nothing about upgraded values or the upgrade options.
[Serializable]
public class CarStats
{
	public GameObject carNode;
	public Vector3 gunOffset;		// Used by weapons to add a gun to the car
	/// <summary>
	/// These defaults apply until the inspector stores other values.
	/// </summary>
	public float maxHealth = 25.0f;
	public float boostScalar = 1.0f;
}
