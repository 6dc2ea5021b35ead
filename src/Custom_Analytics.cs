/*
 * Collects parameters for Unity Analytics custom events in one static dictionary that every caller
 * shares. The Add methods store a value under a name and overwrite any earlier value with the same
 * name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;  

 
public class Custom_Analytics : MonoBehaviour 
{
    private static Dictionary<string, object> dict = new Dictionary<string, object>();

    public static void AddString(string name, string val)
    {
        dict[name] = val;
    }

    public static void AddFloat(string name, float val)
    {
        dict[name] = val;
    }

    public static void AddInt(string name, int val)
    {
        dict[name] = val;
    }

    public static void AddBool(string name, bool val)
    {
        dict[name] = val;
    }

    public static void ClearDictionary()
    {
        dict.Clear();
    }

    /// <summary>
    /// Sends whatever is stored now and does not clear it, so the values carry into later events
    /// until ClearDictionary runs.
    /// </summary>
    public static void SendCustomEvent(string EventName)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(EventName, dict);
    }

    public static void SendCustomEvent(string EventName, int val)
    {
        // Earlier parameters are dropped so the event carries only one entry, keyed by the event
        // name itself.
        ClearDictionary();
        dict[EventName] = val;
        UnityEngine.Analytics.Analytics.CustomEvent(EventName, dict);
    }


}
