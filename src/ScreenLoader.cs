/// <summary>
/// Holds the UI state references of the game screens.
/// </summary>
public class ScreenLoader
{
	/// <summary>
	/// UI states named as the UI state data names them.
	/// </summary>
	public static class ScreenRef
	{
		// The in-game state with only the light screens, which the Adaptability HUD goes on top of.
		public static ManagedEntryRef Screen_Low_Value	{ get { return "Screen_Low_Value"; } }
	}
}
