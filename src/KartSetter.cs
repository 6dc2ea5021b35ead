/*
 * Exposes setIndex, whose empty body ignores the color index it receives.
 */
using UnityEngine;

public class KartSetter : MonoBehaviour
{
	public void setIndex(int cartColor){		
	}
}
