/*
 * Static screen navigation with one current screen, a back stack of screen type names and a list
 * of persistent screens. Screens are spawned from the pool by the type name string, and persistent
 * screens are matched by asset name against that same string. ChangeScreen and BackButtonClicked
 * move between screens and keep the back stack current. Reset and ResetToState rebuild the whole
 * state, keeping persistent screens that are still wanted. UpdateBackButton fires after each
 * navigation, so listeners can check CanGoBack.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class ScreenStack
{
	static List<string> backButtonData = new List<string>();
	static PoolRef curScreen;
	/// <summary>
	/// Decides whether the current screen's name is pushed onto the back stack when the next
	/// ChangeScreen leaves it.
	/// </summary>
	static bool canGoBackToCurScreen = true;
	static List<PoolRef> persistentScreens = new List<PoolRef>();

	public static event Action UpdateBackButton;

	public static void ResetToState(ManagedEntryRef state)
	{
		var modalStateDictionary = JsonManager.ManagedEntriesDictionary[typeof(UIStateEntry)];
		ManagedEntry outEntry = null;

		// An unknown state id leaves everything unchanged.
		if (!modalStateDictionary.TryGetValue(state.id, out outEntry))
			return;

		UIStateEntry modalEntry = outEntry as UIStateEntry;

		List<Type>  stateStack = PutAssetManagerRefTypesIntoList(modalEntry.backStack);
		List<Type>  persistStack = PutAssetManagerRefTypesIntoList(modalEntry.persistentScreens);
		Type        screenType = GetTypeFromAssetManagerRef(modalEntry.screen);

		Reset(stateStack, screenType, persistStack);
	}

	//j clear all data, used to simulate resets through the app when simulating restarts that calls reset
	public static void Reset(List<Type> initialStack = null, Type screen = null,
		List<Type> newPersistentScreens = null)
	{
		// set rollback data!
		backButtonData.Clear();
		// Names are added in list order, so the last item is the first one the back button returns
		// to.
		if (initialStack != null)
		{
			for (int i = 0; i < initialStack.Count; ++i)
			{
				backButtonData.Add(initialStack[i].ToString());
			}
		}

		// kill current screen and pointer
		curScreen.Despawn();
		// Keeps the despawned screen off the back stack on the next change.
		canGoBackToCurScreen = false;

		// iterate over any persistent screens and see if we want to zap em
		if (newPersistentScreens != null)
		{
			// Works on a copy, because matches are removed as they are found and the caller's list
			// must stay intact.
			newPersistentScreens = new List<Type>(newPersistentScreens);
		}
		for (int i = 0; i < persistentScreens.Count; ++i)
		{
			var singleEntry = persistentScreens[i];
			bool found = false;
			if (newPersistentScreens != null)
			{
				for (int j = 0; j < newPersistentScreens.Count; ++j)
				{
					if (singleEntry.parameters.assetName.name ==
						newPersistentScreens[j].ToString())
					{
						found = true;
						// Removing the match means one requested type keeps at most one existing
						// screen.
						newPersistentScreens.RemoveAt(j);
						break;
					}
				}
			}

			if (!found)
			{
				singleEntry.Despawn();
				persistentScreens.RemoveAt(i);
				// Steps back after RemoveAt so the element that shifted into slot i is not
				// skipped.
				--i;
			}
		}

		// Whatever is left in the copy was not already running and is spawned now.
		if (newPersistentScreens != null)
		{
			for (int i = 0; i < newPersistentScreens.Count; ++i)
			{
				SpawnPersistentScreen(newPersistentScreens[i]);
			}
		}

		if (screen != null)
		{
			ChangeScreen(screen);
		}
	}

	public static PoolRef SpawnPersistentScreen<T>()
	{
		return SpawnPersistentScreen(typeof(T));
	}

	/// <summary>
	/// Keyed by type.ToString(); a second request for the same type returns the already spawned
	/// screen.
	/// </summary>
	static PoolRef SpawnPersistentScreen(Type type)
	{
		string typeName = type.ToString();

		// return the existing one if we already have one spawned
		for( int i = 0; i < persistentScreens.Count; ++i )
		{
			var pr = persistentScreens[i];
			// locate the list with this name
			if (pr.parameters.assetName.name == typeName)
			{
				return pr;
			}
		}

		PoolRef spawningScreen = PoolObject.Spawn(typeName);

		// spawn a new one and add it to the end of the array
		persistentScreens.Add(spawningScreen);

		// return reference to it
		return spawningScreen;
	}

	public static void DespawnPersistentScreen<T>()
	{
		CleanupPersistentScreen(typeof(T), ( pr ) => { pr.Despawn(); });
	}

	public static void KillPersistentScreen<T>()
	{
		CleanupPersistentScreen(typeof(T), ( pr ) => { pr.Kill(); });
	}

	static void CleanupPersistentScreen(Type type, Action<PoolRef> cleanupAction)
	{
		string typeName = type.ToString();

		// Only the first screen with a matching name is cleaned up and dropped from the list.
		for (int i = 0; i < persistentScreens.Count; ++i)
		{
			var pr = persistentScreens[ i ];
			// locate the list with this name
			if (pr.parameters.assetName.name == typeName)
			{
				if (cleanupAction != null)
				{
					cleanupAction(pr);
				}
				persistentScreens.RemoveAt(i);
				break;
			}
		}
	}

	public static void KillAll()
	{
        // Persistent screens are killed first, then the current screen.
        KillAllPersistentScreens();
        KillCurrentScreen();
    }

    public static void KillAllPersistentScreens()
    {
		CleanupAllPersistentScreens(( pr ) => { pr.Kill(); });
	}

	private static void CleanupAllPersistentScreens(Action<PoolRef> cleanupAction)
	{
		for( int i = 0; i < persistentScreens.Count; ++i )
		{
			var pr = persistentScreens[i];
			if (cleanupAction != null)
			{
				cleanupAction(pr);
			}
		}

		persistentScreens.Clear();
	}

	static void KillCurrentScreen()
	{
		curScreen.Kill();
	}

	public static void ChangeScreen<T>(bool canGoBackTo = true, bool waitForTransition = true)
	{
		ChangeScreen(typeof(T), canGoBackTo, waitForTransition);
	}

	static void ChangeScreen(Type type, bool canGoBackTo = true, bool waitForTransition = true)
	{
		string newScreen = type.ToString();

		// Requesting the screen that is already current and valid does nothing.
		if (curScreen.parameters != null && curScreen.isValid && (string)curScreen.parameters.assetName == newScreen)
		{
			return;
		}


		PoolObject po = curScreen.GetPoolObject<PoolObject>();
		// When waiting, the new screen spawns from the old one's despawn callback, after its
		// transition; otherwise it spawns right after Despawn.
		if (po != null && waitForTransition)
		{
			po.DespawnCallback = delegate()
			{
				SpawnNewScreen(newScreen);
			};
		}

		// add to our stack if we're going back to this one
		if (curScreen.parameters != null && canGoBackToCurScreen)
		{
			// Remove then Add moves the name to the top, so this path never leaves it on the stack
			// twice.
			backButtonData.Remove(curScreen.parameters.assetName);
			backButtonData.Add(curScreen.parameters.assetName);
		}

		curScreen.Despawn();
		if( po == null || waitForTransition == false )
		{
			SpawnNewScreen(newScreen);
		}
		// Set after the push, so the flag applies to the new screen when it is left later.
		canGoBackToCurScreen = canGoBackTo;

		if (UpdateBackButton != null)
			UpdateBackButton();
	}

	static void SpawnNewScreen(string newScreen)
	{
		curScreen = PoolObject.Spawn(newScreen);
	}

	public static bool CanGoBack()
	{
		return backButtonData.Count > 0;
	}

	public static void BackButtonClicked()
	{
		if (curScreen.gameObject == null)
			return;

		PoolScreen screen = curScreen.gameObject.GetComponent<PoolScreen>();
		// The current screen gets the first chance to consume the press.
		if (screen.HandledBackButtonClick())
			return;

		if( backButtonData.Count <= 0 )
		{
			return;
		}

		PoolRef tempScreen = curScreen;
		string newScreen = backButtonData[ backButtonData.Count - 1 ];
		backButtonData.RemoveAt( backButtonData.Count - 1 );
		// The popped screen spawns before the old one is despawned, and listeners are told before
		// that despawn.
		curScreen = PoolObject.Spawn(newScreen);
		canGoBackToCurScreen = true;

		if (UpdateBackButton != null)
			UpdateBackButton();

		tempScreen.Despawn();
	}

	private static List<Type> PutAssetManagerRefTypesIntoList(AssetManagerRef[] refArray)
	{
		List<Type> typeList = new List<Type>();

		for (int i = 0; i < refArray.Length; ++i)
		{
			Type singleType = GetTypeFromAssetManagerRef(refArray[i]);
			// Drops refs that resolve to no PoolScreen type, so the list holds only usable screen
			// types.
			if (singleType != null && singleType != typeof(object))
				typeList.Add(singleType);
		}

		return typeList;
	}

	private static Type GetTypeFromAssetManagerRef(AssetManagerRef amRef)
	{
		GameObject screenPrefab = AssetManager.GetAsset<GameObject>(amRef);
		if (screenPrefab != null)
		{
			PoolScreen screenComponent = screenPrefab.GetComponent<PoolScreen>();
			if (screenComponent != null)
			{
				// Returns the concrete PoolScreen subclass on the prefab, whose name is what
				// screens are spawned by.
				return screenComponent.GetType();
			}
		}

		return null;
	}
}
