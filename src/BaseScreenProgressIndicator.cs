/*
 * Shows and hides one shared progress-indicator screen through static calls. Show spawns a
 * ScreenProgressIndicator as a persistent screen via ScreenStack on first use, then pushes the
 * text into it. The static isActive flag records whether the indicator is up, and Hide despawns it
 * and clears the flag.
 */
using UnityEngine;

[AddComponentMenu("")]
public abstract class BaseScreenProgressIndicator : PoolScreen
{
	public static void ShowUnlocalized(string text)
	{
	}

	public static void Show(ManagedEntryRefStruct mer)
	{
		// Spawns only when no indicator is up; a second Show while active reuses the stored
		// reference and just replaces the text.
		if (!isActive)
		{
			progressIndicator = ScreenStack.SpawnPersistentScreen<ScreenProgressIndicator>();
		}

		ScreenProgressIndicator screen = progressIndicator.gameObject.GetComponent<ScreenProgressIndicator>();
		screen.SetText(mer);
		isActive = true;
	}

	public static void Hide()
	{
		// Without the flag, Hide would ask ScreenStack to despawn a screen that was never spawned.
		if (isActive)
		{
			ScreenStack.DespawnPersistentScreen<ScreenProgressIndicator>();
			isActive = false;
		}
	}
	
	public override void OnScreenSpawn()
	{
	}

	override public void OnDespawn()
	{
	}

	public void SetUnlocalizedText(string text)
	{
		
	}

	public void SetText(ManagedEntryRefStruct mer)
	{
		if (text_progress != null)
		{
			text_progress.SetText(mer);
		}
	}
	
	public MUIText				text_progress;
	static PoolRef				progressIndicator;
	static bool					isActive = false; //j cheezy way to handle cleanup
}
