/*
 * Serializable data for the debug info row: the entry stores the text and copies it onto a spawned
 * DebugMenuInfoElement, and the list class sorts its entries by display name before saving.
 */
using System;
using UnityEngine;

[Serializable]
public class DebugMenuInfoElementEntry : JsonToMonoEntry {
	public new const string prefabName = "DebugMenuInfoElement";
	public const int GeneratedHashCode = -881549935;
	public override string GetPrefabName() { return prefabName; }
	public override PoolRef SpawnPrefab()  { return SpawnPrefab(GetPrefabName()); }
	public override PoolRef StubPrefab()  { return StubPrefab(GetPrefabName()); }

	public string textString;
	public override void PopulatePrefab(GameObject go)  {
		var prefabRef = go.GetComponent(typeof (DebugMenuInfoElement)) as DebugMenuInfoElement;

		prefabRef.textString = textString;
	}

}

[Serializable]
[JsonDataWrapper]
public class DebugMenuInfoElementEntries
{
	public DebugMenuInfoElementEntry[] entries;

	public void OnSave()
	{
		if(entries != null)
		{
			// string.Compare puts null names first; the sort is not stable, so entries with equal
			// names may swap order.
			Array.Sort(entries, delegate (DebugMenuInfoElementEntry a, DebugMenuInfoElementEntry b) {
				return string.Compare(a.displayName, b.displayName);
			});
		}
	}
}

[Serializable]
public class DebugMenuInfoElementEntriesWrapper : JsonWrapper
{
	public DebugMenuInfoElementEntries data;
}
