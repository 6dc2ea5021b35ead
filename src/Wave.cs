/*
 * Serializable list of prefabs, so a wave can be set in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class Wave
{
	public GameObject[] objectsToSpawn;
}
