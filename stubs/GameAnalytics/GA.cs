// Stands in for the GameAnalytics legacy Unity SDK (GA): its API entry point and its log helper.
// Nothing is sent anywhere; events end up in GA_Queue.
using UnityEngine;

public static class GA
{
	public static GA_API API = new GA_API();

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}
}
