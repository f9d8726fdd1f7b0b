/// <summary>
/// The UI states SceneTransitioner switches to around a scene load, named as the UI state data
/// names them.
/// </summary>
public static class SceneStructList
{
	// Reset to just before every screen is killed: a state of no screens, since the menu's ("MainMenu") need a
	// signed-in player, and a reload from Welcome (a language change) has none.
	public static ManagedEntryRef MainMenu			{ get { return "Screen_Low_Value"; } }
	public static ManagedEntryRef TransitionScreen	{ get { return "TransitionScreen"; } }
}
