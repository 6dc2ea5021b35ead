/*
 * On start, locks the cursor to the screen center and hides it.
 */
using UnityEngine;

public class LockCursor : MonoBehaviour 
{
	void Start () 
	{
        Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
	}	
}
