/*
 * Sends the named event to Custom_Analytics with a value of 1.
 */
using UnityEngine;

public class CustomEventButton : MonoBehaviour {

	public void SendEvent(string Eventname) {
		Custom_Analytics.SendCustomEvent(Eventname, 1);
	}
}
