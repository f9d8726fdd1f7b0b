using System;

/// <summary>
/// Receives the HangIt messaging plugin's notices. The plugin is not part of this build, so
/// nothing raises the event here.
/// </summary>
public class HangItListener
{
	/// <summary>
	/// Raised when the player has viewed a HangIt message.
	/// </summary>
	public static Action messageViewedNotificationEvent;
}
