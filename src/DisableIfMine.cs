using UnityEngine;

public class DisableIfMine : MonoBehaviour {
    
    PhotonView view;
	// Use this for initialization
	void Awake () 
    {
        // Searches this object and its parents, so a child of a networked object finds its owner's
        // view.
        view = gameObject.GetComponentInParent<PhotonView>();
        // Hides this object on the local player's own networked object.
        if (view && view.isMine)
        {
            gameObject.SetActive(false);
        }
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
	
}
