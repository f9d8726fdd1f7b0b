/*
 * Serializable data for a pooled button label. PopulatePrefab does not store the reference but
 * writes the label text directly, and the list class sorts entries by display name before saving.
 */
using System;
using UnityEngine;

[Serializable]
public class MUIButtonAdvancedObjectEntry : JsonToMonoEntry {
	public new const string prefabName = "MUIButtonAdvancedObject";
	public const int GeneratedHashCode = -881549935;
	public override string GetPrefabName() { return prefabName; }
	public override PoolRef SpawnPrefab()  { return SpawnPrefab(GetPrefabName()); }
	public override PoolRef StubPrefab()  { return StubPrefab(GetPrefabName()); }

	[RequireType(typeof (LocalizedStringEntry))]
	public ManagedEntryRef Text_Button = 0;
	public override void PopulatePrefab(GameObject go)  {
		var prefabRef = go.GetComponent(typeof (MUIButtonAdvancedObject)) as MUIButtonAdvancedObject;

		// A prefab without an assigned text component is left untouched.
		if ( prefabRef.Text_Button != null )
		{
			// Ids of 0 or below mean no string: the default 0 gives an empty label, while a
			// positive id is passed to SetText.
			if(Text_Button.id <= 0)
			{
				prefabRef.Text_Button.SetUnlocalizedText(string.Empty, false);
			}
			else
			{
				prefabRef.Text_Button.SetText( Text_Button.id ); // Implicit Conversion.
			}
		}
	}

}

[Serializable]
[JsonDataWrapper]
public class MUIButtonAdvancedObjectEntries
{
	public MUIButtonAdvancedObjectEntry[] entries;

	public void OnSave()
	{
		if(entries != null)
		{
			Array.Sort(entries, delegate (MUIButtonAdvancedObjectEntry a, MUIButtonAdvancedObjectEntry b) {
				return string.Compare(a.displayName, b.displayName);
			});
		}
	}
}

[Serializable]
public class MUIButtonAdvancedObjectEntriesWrapper : JsonWrapper
{
	public MUIButtonAdvancedObjectEntries data;
}

/// <summary>
/// Pooled button whose label its entry sets.
/// </summary>
[AddComponentMenu("")]
[JsonDataClass(true, true, true)]
public class MUIButtonAdvancedObject : PoolJson
{
	public MUIText Text_Button;
}
