/// <summary>
/// The tags the game objects carry so the raycast input can tell them apart.
/// </summary>
public static class ThinQUISettings
{
	public const string GUIButtonTagName			= "GUIButton";			// a UI button in front of the play area; the game input ignores it
	public const string GameInputTagName			= "GameInput";			// a piece the player can tap
	public const string AwarenessFlagEditTagName	= "AwarenessFlagEdit";	// a button of the Awareness flag wheel
}
