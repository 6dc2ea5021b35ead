// Stand-in for the ENPC health bar plug-in: the bar over a character holds its value and name.
using UnityEngine;

namespace SnazzlebotTools.ENPCHealthBars
{
	public class ENPCHealthBar : MonoBehaviour
	{
		public int Value = 100;
		public string Name = string.Empty;
	}
}
