/*
 * Turns off shadows on this object's Light when the "SHAHDOWS" preference is anything other than
 * 1. A missing key counts as enabled.
 */
using UnityEngine;

public class LightDisabler : MonoBehaviour 
{
	void Start () 
	{
	    Light light = gameObject.GetComponent<Light>();
		if( light)
		{

            if (!isEnabled("SHAHDOWS"))
            {
                light.shadows = LightShadows.None;
            }
		}
	}
	
    public bool isEnabled(string propertyName)
    {
        return PlayerPrefs.GetInt(propertyName, 1) == 1;
    }
}
