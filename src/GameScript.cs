using UnityEngine;

/// <summary>
/// Holds no logic. It only has empty Unity callbacks.
/// </summary>
public class GameScript : MonoBehaviour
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
