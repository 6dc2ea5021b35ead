/*
 * At Start, removes this object's BloomOptimized and BleedBehavior components when their "BLOOM"
 * or "BLEED" preferences are not 1. Missing keys keep the effects. Both fields are overwritten
 * with the components found on this object, so values set in the inspector are replaced.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class ScriptDisabler : MonoBehaviour 
{
    public BleedBehavior bleed;
    public BloomOptimized bloom;

	void Start () 
    {
        bleed = gameObject.GetComponent<BleedBehavior>();
        bloom = gameObject.GetComponent<BloomOptimized>();

        if (!isEnabled("BLOOM"))
        {
            Destroy(bloom);
        }

        if (!isEnabled("BLEED"))
        {
            Destroy(bleed);
        }

	
	}
	
    public bool isEnabled(string propertyName)
    {
        return PlayerPrefs.GetInt(propertyName, 1) == 1;
    }
}
