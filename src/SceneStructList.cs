/// <summary>
/// The UI states SceneTransitioner switches to around a scene load, named as the UI state data
/// names them.
/// </summary>
public static class SceneStructList
{
	public static ManagedEntryRef MainMenu			{ get { return "MainMenu"; } }
	public static ManagedEntryRef TransitionScreen	{ get { return "TransitionScreen"; } }
}
