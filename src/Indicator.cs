/*
 * Component whose Start callback has an empty body, so it does nothing.
 */
using UnityEngine;

public class Indicator : MonoBehaviour {

	void Start () {
	
	}
}
