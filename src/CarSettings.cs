using UnityEngine;

/// <summary>
/// Tuning values set in the Inspector; this class only holds them.
/// </summary>
public class CarSettings : MonoBehaviour {
    public float Control;
    public float Drag;
    public float Armor;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
