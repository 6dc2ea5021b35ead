using UnityEngine;

public class Game : MonoBehaviour {
	public ReticleState[] Players;

	// Use this for initialization
	void Start () {
		// Players is gathered every two seconds, so cars that die or respawn are picked up.
		InvokeRepeating ("CustomUpdate", 2.0f, 2.0f);
	}

	void CustomUpdate (){
		GetPlayersFun ();
	}

	void GetPlayersFun() {
		Players = FindObjectsOfType (typeof(ReticleState)) as ReticleState[];
	}
	
	public ReticleState[] GetPlayers(){
		return Players;
	}
}
