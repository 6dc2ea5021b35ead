using UnityEngine;
using UnityEngine.UI;

public class ArenaText : MonoBehaviour {

	public Text arenaText;

	// Use this for initialization
	void Start () {
        
        // Set once at start; skipped when no Text is assigned.
        if(arenaText)
            arenaText.text = Application.loadedLevelName;

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
