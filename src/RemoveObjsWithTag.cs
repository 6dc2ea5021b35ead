/*
 * On each game-over event from BaseGameManager, destroys all active objects carrying tagName; the
 * handler is attached only while this component is enabled.
 */
using UnityEngine;

public class RemoveObjsWithTag : MonoBehaviour {
	
	public string tagName;
	
	//subscribe to events
	void OnEnable() 
	{
		BaseGameManager.onGameOver += onGameOver;
	}
	
	//unsubscribe from events
	public void OnDisable() 
	{
		BaseGameManager.onGameOver -= onGameOver;
	}
	
	public void onGameOver()
	{
		GameObject[] objs = GameObject.FindGameObjectsWithTag (tagName);
		
		for( int n=0; n<objs.Length; n++ )
		{
			Destroy (objs[n]);
			
		}
	}
}
