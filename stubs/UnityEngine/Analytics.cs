// Stand-in for Unity Analytics: each custom event is recorded with a copy of its parameters, for the host.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok = 0
	}

	public static class Analytics
	{
		internal static List<KeyValuePair<string, Dictionary<string, object>>> s_events = new List<KeyValuePair<string, Dictionary<string, object>>>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			s_events.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, new Dictionary<string, object>(eventData)));
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	// Named by a using directive only; the scripts load scenes through Application.
	public static class SceneManager
	{
	}
}

namespace UnityEngine.SocialPlatforms
{
	// Named by a using directive only.
	public interface ISocialPlatform
	{
	}
}
