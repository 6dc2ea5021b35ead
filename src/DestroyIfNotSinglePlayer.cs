/*
 * Destroys its own GameObject in Awake unless the single-player campaign flag is set.
 */
using UnityEngine;

public class DestroyIfNotSinglePlayer : MonoBehaviour {

	// Use this for initialization
	void Awake () 
    {
        if( !PUNRaceManager.SINGLE_PLAYER_CAMPAIGN)
        {
            Destroy(gameObject);
        }	
	}

	
}
