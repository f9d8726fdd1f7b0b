/*
 * Data record for one UI state: a main screen plus arrays of persistent and back-stack screens.
 * The base class spawns it by prefab name, and PopulatePrefab copies all three references onto the
 * UIState component.
 */
using System;
using UnityEngine;

[Serializable]
public class UIStateEntry : JsonToMonoEntry
{
	public const string prefabName = "UIState";

	public const int GeneratedHashCode = -881549935;

	[RequireType(typeof(GameObject))]
	public AssetManagerRef screen = string.Empty;

	[RequireType(typeof(GameObject))]
	public AssetManagerRef[] persistentScreens;

	[RequireType(typeof(GameObject))]
	public AssetManagerRef[] backStack;

	public override string GetPrefabName()
	{
		return "UIState";
	}

	public override PoolRef SpawnPrefab()
	{
		return base.SpawnPrefab(this.GetPrefabName());
	}

	public override PoolRef StubPrefab()
	{
		return base.StubPrefab(this.GetPrefabName());
	}

	public override void PopulatePrefab(GameObject go)
	{
		// The prefab must carry a UIState component, or the as-cast gives null and the next line
		// throws.
		UIState uistate = go.GetComponent(typeof(UIState)) as UIState;
		uistate.screen = this.screen;
		// Both arrays are assigned by reference, so the component and this entry share them.
		uistate.persistentScreens = this.persistentScreens;
		uistate.backStack = this.backStack;
	}
}
