/*
 * Serializable data for DialogElementUnlocalized: the entry holds the four strings and copies them
 * onto the component of a spawned object, and the list class sorts entries by display name before
 * saving.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DialogElementUnlocalizedEntry : JsonToMonoEntry {
	public new const string prefabName = "DialogElementUnlocalized";
	public const int GeneratedHashCode = -881549935;
	public override string GetPrefabName() { return prefabName; }
	public override PoolRef SpawnPrefab()  { return SpawnPrefab(GetPrefabName()); }
	public override PoolRef StubPrefab()  { return StubPrefab(GetPrefabName()); }

	public string StringTextButton1;
	public string StringTextButton2;
	public string StringTitle;
	public string StringMessage;
	public override void PopulatePrefab(GameObject go)  {
		// The as cast yields null when the object lacks DialogElementUnlocalized, and the first
		// assignment then throws NullReferenceException.
		var prefabRef = go.GetComponent(typeof (DialogElementUnlocalized)) as DialogElementUnlocalized;

		prefabRef.StringTextButton1 = StringTextButton1;
		prefabRef.StringTextButton2 = StringTextButton2;
		prefabRef.StringTitle = StringTitle;
		prefabRef.StringMessage = StringMessage;
	}

}

[Serializable]
[JsonDataWrapper]
public class DialogElementUnlocalizedEntries
{
	public DialogElementUnlocalizedEntry[] entries;

	public void OnSave()
	{
		if(entries != null)
		{
			// Null display names sort first, and equal names have no fixed relative order.
			Array.Sort(entries, delegate (DialogElementUnlocalizedEntry a, DialogElementUnlocalizedEntry b) {
				return string.Compare(a.displayName, b.displayName);
			});
		}
	}
}
