/*
 * Casts the "WATER" quality preference directly to WaterQuality and assigns it to this object's
 * WaterBase. A missing key gives level 2.
 */
using UnityEngine;
using UnityStandardAssets.Water;

public class WaterSetter : MonoBehaviour 
{
	void Start() 
    {
        int value = getQuality("WATER");
        WaterBase waterBase = gameObject.GetComponent<WaterBase>();

        if (waterBase)
        {
            waterBase.waterQuality = (WaterQuality)value;
        }
	}
    
    public int getQuality(string propertyName)
    {
        return PlayerPrefs.GetInt(propertyName, 2);

    }
}
