using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stands between the game and the Upsight marketing SDK, which showed its content at these
/// triggers. The SDK is not part of this build: the helper only records the triggers it is
/// given, in order (and logs each), and is never busy.
/// </summary>
public class UpsightHelper
{
	private static UpsightHelper _instance;

	public static UpsightHelper instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = new UpsightHelper();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The review version number from the sync reply's miscSettings.
	/// </summary>
	public static string serverReviewVersionNumber = string.Empty;

	/// <summary>
	/// The triggers fired so far, e.g. "AppLaunch", "MainMenu:premium".
	/// </summary>
	public List<string> triggers = new List<string>();

	/// <summary>
	/// True while SDK content is showing; the game waits for it. Without the SDK it is always false.
	/// </summary>
	public bool Working
	{
		get
		{
			return false;
		}
	}

	public void AppLaunchTrigger()
	{
		Record( "AppLaunch" );
	}

	public void MainMenuTrigger( bool isPremium )
	{
		Record( isPremium ? "MainMenu:premium" : "MainMenu:nonpremium" );
	}

	public void SubscriptionOptionsTrigger()
	{
		Record( "SubscriptionOptions" );
	}

	public void LockedNonPremiumTrigger()
	{
		Record( "LockedNonPremium" );
	}

	void Record( string trigger )
	{
		triggers.Add( trigger );
		Debug.Log( "Upsight trigger: " + trigger );
	}
}
