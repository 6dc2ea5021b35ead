/*
 * Destroys its own GameObject in Awake when the single-player campaign flag is set.
 */
using UnityEngine;

public class DestroyIfSinglePlayer : MonoBehaviour {

	
	// Use this for initialization
	void Awake () 
    {
        if( PUNRaceManager.SINGLE_PLAYER_CAMPAIGN)
        {
            Destroy(gameObject);
        }	
	}

	
}
