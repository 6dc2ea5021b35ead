using UnityEngine;

public class CarSelected : MonoBehaviour {

	/// <summary>
	/// Stats of the selectable cars, set in the inspector.
	/// </summary>
	public CarStats[] stats;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
}
