// Stands in for the analytics plug-in: events are written to the log.
using UnityEngine;

public static class FlurryAndroid
{
	public static void logEvent(string eventName, string param, bool timed)
	{
		Debug.Log("Analytics: " + (timed ? "timed event " : "event ") + eventName + (param != null ? " " + param : ""));
	}

	public static void endTimedEvent(string eventName)
	{
		Debug.Log("Analytics: end of timed event " + eventName);
	}
}
