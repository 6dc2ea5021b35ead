// Stand-in for Unity's Standard Assets image effects and water: components that only hold their settings.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class DepthOfField : MonoBehaviour
	{
	}

	public class MotionBlur : MonoBehaviour
	{
	}

	public class BloomOptimized : MonoBehaviour
	{
	}
}

namespace UnityStandardAssets.Water
{
	public enum WaterQuality
	{
		High = 2,
		Medium = 1,
		Low = 0
	}

	public class WaterBase : MonoBehaviour
	{
		public WaterQuality waterQuality = WaterQuality.High;
	}
}
