// Stand-in for the FlurryAnalytics and AppsFlyer SDKs (each event printed as one line).
using UnityEngine;

public sealed class FlurryAnalytics
{
	static readonly FlurryAnalytics instance = new FlurryAnalytics();

	public static FlurryAnalytics Instance()
	{
		return instance;
	}

	public void LogEvent(string eventName, params string[] keyVals)
	{
		EngineHost.Output("[analytics] " + eventName + (keyVals == null || keyVals.Length == 0 ? "" : " " + string.Join(" ", keyVals)));
	}
}

public static class AppsFlyer
{
	public static void trackEvent(string eventName, string eventValue)
	{
		EngineHost.Output("[appsflyer] " + eventName + " " + eventValue);
	}
}
