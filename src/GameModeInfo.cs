/*
 * SetGamemode hides every GameModes entry and then shows the one at index. An out-of-range index
 * throws after everything is hidden.
 */
using UnityEngine;

public class GameModeInfo : MonoBehaviour 
{
	public Transform[] GameModes;

	public void SetGamemode( int index )
	{
		if( GameModes.Length > 0 ) {
			for( int i = 0 ; i < GameModes.Length ; i++ ) {
				GameModes[i].gameObject.SetActive(false);
			}
			
			GameModes[index].gameObject.SetActive(true);
		}
	}
}
