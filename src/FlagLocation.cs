using UnityEngine;

/// <summary>
/// Marker component. The flag finds its spawn spots by looking up this type.
/// </summary>
public class FlagLocation : MonoBehaviour
{

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
