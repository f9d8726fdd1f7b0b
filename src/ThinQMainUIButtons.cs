/*
 * Main UI button kinds, most in plain and angled pairs, ending with None.
 */
using UnityEngine;

public enum ThinQMainUIButtons
{
	MainMenu = 0,
	MainMenuAngled,
	Continue,
	ContinueAngled,
	StartGame,
	StartGameAngled,
	HowToPlay,
	MainMenuUI,
	None
}
