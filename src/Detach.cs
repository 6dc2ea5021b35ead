using UnityEngine;

/// <summary>
/// Unparents itself but keeps following the former parent's position; rotation is not copied.
/// </summary>
public class Detach : MonoBehaviour {
    private Transform Target;
    private Transform myTransform;

	// Use this for initialization
	void Start () 
    {
        myTransform = transform;
        Target = transform.parent;
        // After this line Target is the only link to the old parent.
        myTransform.parent = null;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Stops following once the old parent is destroyed.
        if( Target)
        {
            myTransform.position = Target.position;
        }
	}
}
