using UnityEngine;

/// <summary>
/// The analytics service is not part of this code: an event is logged.
/// </summary>
public static class AnalyticsManager
{
	public static void LogEvent(string eventName)
	{
		Debug.Log("Analytics: " + eventName);
	}
}
