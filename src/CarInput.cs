/*
 * A bare component holding one public flag, controlable, and no logic.
 */
using UnityEngine;

public class CarInput : MonoBehaviour
{
	public bool controlable;
}
