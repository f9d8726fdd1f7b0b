/*
 * Serializable data for a pooled list element that only stores an entry reference. The entry
 * copies elementEntry onto the spawned MUIButtonAdvancedListObject, the list class sorts entries
 * by display name before saving, and the wrapper holds that list.
 */
using System;
using UnityEngine;

[Serializable]
public class MUIButtonAdvancedListObjectEntry : JsonToMonoEntry {
	public new const string prefabName = "MUIButtonAdvancedListObject";
	public const int GeneratedHashCode = -881549935;
	public override string GetPrefabName() { return prefabName; }
	public override PoolRef SpawnPrefab()  { return SpawnPrefab(GetPrefabName()); }
	public override PoolRef StubPrefab()  { return StubPrefab(GetPrefabName()); }

	public ManagedEntryRef elementEntry = 0;
	public override void PopulatePrefab(GameObject go)  {
		// Throws NullReferenceException on the assignment if the spawned object has no
		// MUIButtonAdvancedListObject component.
		var prefabRef = go.GetComponent(typeof (MUIButtonAdvancedListObject)) as MUIButtonAdvancedListObject;

		prefabRef.elementEntry = elementEntry;
	}

}

[Serializable]
[JsonDataWrapper]
public class MUIButtonAdvancedListObjectEntries
{
	public MUIButtonAdvancedListObjectEntry[] entries;

	public void OnSave()
	{
		if(entries != null)
		{
			// The sort is not stable, so entries with equal display names may change order between
			// saves.
			Array.Sort(entries, delegate (MUIButtonAdvancedListObjectEntry a, MUIButtonAdvancedListObjectEntry b) {
				return string.Compare(a.displayName, b.displayName);
			});
		}
	}
}

[Serializable]
public class MUIButtonAdvancedListObjectEntriesWrapper : JsonWrapper
{
	public MUIButtonAdvancedListObjectEntries data;
}

/// <summary>
/// Pooled list element that keeps the reference to the entry it shows.
/// </summary>
[AddComponentMenu("")]
[JsonDataClass(true, true, true)]
public class MUIButtonAdvancedListObject : PoolJson
{
	[JsonDataField]
	public ManagedEntryRef elementEntry;
}
