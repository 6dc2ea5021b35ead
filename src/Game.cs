using UnityEngine;

public class Game : MonoBehaviour {
	public ReticleState[] Players;

	// Use this for initialization
	void Start () {
		// Players is gathered once, two seconds after Start. ReticleState objects created later
		// are not included.
		Invoke ("CustomUpdate", 2.0f);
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
