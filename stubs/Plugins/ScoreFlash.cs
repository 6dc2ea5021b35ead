// Stand-in for the ScoreFlash plug-in: Push shows each message in the flash's Text and keeps it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreFlash : MonoBehaviour
{
	internal static List<string> s_messages = new List<string>();

	public static void Push(object message)
	{
		s_messages.Add(message.ToString());
		ScoreFlash flash = (ScoreFlash)FindObjectOfType(typeof(ScoreFlash));
		Text text = flash ? flash.GetComponent<Text>() : null;
		if (text)
		{
			text.text = message.ToString();
		}
	}
}
