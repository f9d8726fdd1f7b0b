using System;
using UnityEngine;

/// <summary>
/// The program's start: does the Unity player's part for the scenes and assets that are not in the repo, then
/// loads the boot scene (or the scene that the first argument names) and runs frames while it reads the
/// player's commands from standard input (see Commands).
/// Environment: GAME_RESOURCES (the Resources folder), GAME_PLAYERPREFS (the PlayerPrefs file), GAME_SERVER
/// (the base URL that every web request goes to), GAME_SEED (a number: Random's seed, so that a run repeats).
/// </summary>
public class Program
{
	// Frames run after the boot scene loads, before the first command: the preloader hands over to the first screen.
	const float STARTUP_SECONDS = 1f;

	public static int Main(string[] args)
	{
		string seed = Environment.GetEnvironmentVariable("GAME_SEED");
		if (!string.IsNullOrEmpty(seed))
			UnityEngine.Random.seed = int.Parse(seed);
		Scenes.Register();
		Prefabs.Make();

		Application.LoadLevel(args.Length > 0 ? args[0] : Scenes.BOOT);
		Player.RunSeconds(STARTUP_SECONDS);

		Commands.Run(Console.In);
		return 0;
	}
}
