using System;
using UnityEngine;
using PlayerIOClient;

public static class SyncTime
{
	/// <summary>
	/// MinValue means "not synced"; assigning it to UtcNow unsyncs the clock.
	/// </summary>
	private static System.DateTime currentTimestamp = System.DateTime.MinValue;
	private static float timestampRealTime = 0.0f;
	
    /// <summary>
    /// Returns the current UTC time based on the time synced with the server.
    /// </summary>
	public static DateTime UtcNow
	{
		get
		{
			if ( IsSynced == false )
            {
				GeneratedPlugin.DebugLogWarning("Using SyncTime.UtcNow before time is synced.");
                return DateTime.UtcNow;
            }
			
			// Server time plus the real time elapsed since it was set: set at 100 s and read at
			// 130 s gives timestamp + 30 s.
			return currentTimestamp + System.TimeSpan.FromSeconds( Time.realtimeSinceStartup - timestampRealTime );
		}
        set
        {
            currentTimestamp = value;
            timestampRealTime = Time.realtimeSinceStartup;
        }
	}

	/// <summary>
	/// Tells if time is synced with the server
	/// </summary>
	public static bool IsSynced
	{
		get
		{
			return currentTimestamp != System.DateTime.MinValue;
		}
	}
}
