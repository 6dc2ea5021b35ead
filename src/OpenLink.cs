/*
 * Opens URL through Application.OpenURL when Click is called.
 */
using UnityEngine;

public class OpenLink : MonoBehaviour {

	public string URL = string.Empty;
	public void Click()
	{
		Application.OpenURL(URL);
	}
}
