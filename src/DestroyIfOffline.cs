using UnityEngine;

/// <summary>
/// Keeps this object only when Photon is connected online.
/// </summary>
public class DestroyIfOffline : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        if( PhotonNetwork.offlineMode)
        {
            Destroy( gameObject);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
