/*
 * Swaps scenes behind a loading camera. It clears the screen stack, passes through the Transition
 * scene, loads the target scene, then calls the GameManager method for the requested state.
 * OnLevelWasLoaded clears sceneIsLoading, which the coroutine checks to wait one more frame when a
 * load has not yet reported back.
 */
using UnityEngine;
using System.Collections;

public class SceneTransitioner : MonoBehaviour 
{
	public static SceneTransitioner instance
	{
		get { return Singleton<SceneTransitioner>.instance; }
	}

	public Camera loadingCam;
	public bool sceneIsLoading;
	
	IEnumerator WaitForSceneLoad (string sceneName, GameManager.GameState nextState)
	{
		yield return null;
		ScreenStack.ResetToState(SceneStructList.MainMenu);
		ScreenStack.KillAll ();
		sceneIsLoading = true;

		// LoadLevel completes at the end of the frame, so the check below yields once to let
		// OnLevelWasLoaded clear the flag.
		Application.LoadLevel ("Transition");

		if (sceneIsLoading)
			yield return null;

		// Set again because the Transition load cleared it; the target load has to report back on
		// its own.
		sceneIsLoading = true;
		switch (nextState)
		{
		// These states load asynchronously while the loading camera draws at depth 100; every
		// other state loads synchronously.
		case GameManager.GameState.ServerSync:
		case GameManager.GameState.Gameplay:
		case GameManager.GameState.Walkthrough:
			GameScreenSnapshot.instance.Disable();
			loadingCam.depth = 100f;
			ScreenStack.ResetToState(SceneStructList.TransitionScreen);
			yield return null;
			Resources.UnloadUnusedAssets ();
			yield return Application.LoadLevelAsync(sceneName);
			ScreenStack.KillAll();
			break;
		default:
			yield return null;
			Resources.UnloadUnusedAssets ();
			Application.LoadLevel(sceneName);
			break;
		}
		if (sceneIsLoading)
			yield return null;

		// WaitForSeconds counts scaled time, so this pause relies on timeScale having been set to
		// 1 when the transition began.
		yield return new WaitForSeconds(0.25f);
		switch (nextState)
		{
		case GameManager.GameState.Gameplay:
			GameManager.instance.ShowGameMenuForGameplay ();
			break;
		case GameManager.GameState.Menu:
			GameManager.instance.LoadMainMenu ();
			break;
		case GameManager.GameState.ServerSync:
			GameManager.instance.LoadMainMenuWithSync ();
			break;
		case GameManager.GameState.Walkthrough:
			GameManager.instance.ResumeWalkthrough ();
			break;
		case GameManager.GameState.HoleComplete:
			GameManager.instance.ShowHoleComplete();
			break;
		case GameManager.GameState.Welcome:
			GameManager.instance.ReloadFromWelcome();
			break;
		default:
			break;
		}
		loadingCam.enabled = false;
	}

	public void LoadSceneWithTransistion (string sceneName, GameManager.GameState nextState)
	{
		sceneIsLoading = true;
		loadingCam.enabled = true;

		// this makes the loading screen hit the top of screen stack
		loadingCam.depth = 180f;
		// With timeScale at 0 the coroutine's WaitForSeconds would never finish.
		Time.timeScale = 1f;
		AudioListener.pause = false;

		StartCoroutine (WaitForSceneLoad (sceneName, nextState));
	}

	void Start ()
	{
		// Keeps this object and its running coroutine alive across the scene loads it triggers.
		DontDestroyOnLoad (this);
		loadingCam.enabled = false;
	}

	void OnLevelWasLoaded ()
	{
		sceneIsLoading = false;
	}

}
