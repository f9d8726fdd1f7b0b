/*
 * Base game controller that reacts to Start, Pause and Resume buttons raised through GameManager
 * and mutes or unmutes all audio through AudioListener.pause. Init subscribes both handlers to
 * GameManager events and OnCleanUp removes them. Pause and Resume are ignored until Start has been
 * pressed once.
 */
using UnityEngine;

public class OBROVIOGameManager : MonoBehaviour
{
	private bool hasStarted = false;

	private void OnInGameButtionAction(InGameButton btn)
	{
		switch(btn)
		{
			case InGameButton.Start:
				TryStartGame();
			break;
			case InGameButton.Pause:
				TryPauseGame(true);
			break;
			case InGameButton.Resume:
				TryPauseGame(false);
			break;
		}
	}

	private void TryPauseGame(bool pause)
	{
		if(hasStarted)
		{
			PauseGame(pause);
		}
	}

	private void TryStartGame()
	{
		// Set before StartGame runs, so later pause requests pass the check in TryPauseGame;
		// nothing here ever resets it.
		hasStarted = true;
		StartGame();
	}

	protected virtual void Init()
	{
		GameManager.instance.onCleanUp += OnCleanUp;
		GameManager.instance.onInGameButtonAction += OnInGameButtionAction;
	}

	protected virtual void OnCleanUp()
	{
		GameManager.instance.onCleanUp -= OnCleanUp;
		GameManager.instance.onInGameButtonAction -= OnInGameButtionAction;
	}

	protected virtual void StartGame()
	{
		AudioListener.pause = false;
	}

	protected virtual void PauseGame(bool pause)
	{
		if(pause)
		{
			AudioListener.pause = true;
		}
		else
		{
			AudioListener.pause = false;
		}
	}
}
