using UnityEngine;

public class MasterCreator : MonoBehaviour
{
	private PhotonView m_view;

	// Use this for initialization
	void Start ()
	{
		m_view = gameObject.GetComponent<PhotonView>();
		
		// Only the master sends this. AllBuffered means players who join later also receive it.
		if (PhotonNetwork.isMasterClient) {
			m_view.RPC ("createCarRPC", PhotonTargets.AllBuffered);
		} 
	}
	
	[PunRPC]
	public void createCarRPC ()
	{
		// Every client runs this RPC, but only the master goes on to look up the race manager.
		if (PhotonNetwork.isMasterClient) {
			// how the master should set up the room
			PUNRaceManager mgr =  (PUNRaceManager)FindObjectOfType (typeof(PUNRaceManager));
            if (mgr) {
            }
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
