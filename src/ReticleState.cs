using UnityEngine;

public class ReticleState : MonoBehaviour {


	/// <summary>
	/// Callers compare against 1 (prelock) and 2 (locked); any other value is drawn as idle.
	/// </summary>
	public int State = 0;
	// 0 - idle, 1 - prelock, 2 - locked


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//called when another player's mine/mech locks on to me
	public void SetState(int state) {

		//used local state NOTE: this used to be rpc now client locks on itself
		State = state;
	}

	/// <summary>
	/// Same effect as SetState, but marked PunRPC so a PhotonView can invoke it remotely.
	/// </summary>
	[PunRPC]
	public void setStateRPC(int state)
	{		
		//used local state NOTE: this used to be rpc now client locks on itself
		State = state;	
	}
	public int GetState() {
		return State;
	}

}
