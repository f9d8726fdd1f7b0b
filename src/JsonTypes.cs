/*
 * Defines the data form of a dialog and the containers used to store such dialogs as JSON.
 * DialogEntry carries the same six fields as the Dialog component and copies them onto it when its
 * prefab is populated. DialogEntries holds a list of entries and sorts it by display name before
 * saving. The wrapper classes each pair one data object with JsonWrapper.
 */
using System;






using UnityEngine;

using JsonFx.Json;





///////////////

// Dialog
#region Dialog
[System.Serializable]
public class DialogEntry : JsonToMonoEntry
{
	public const string prefabName = "Dialog";
	public const int GeneratedHashCode = -881549935;
	
	[RequireType(typeof(GameObject))]
	public AssetManagerRef prefabOverride = string.Empty;
	
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef TextButton1 = 0;
	
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef TextButton2 = 0;
	
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef Title = 0;
	
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef Message = 0;

	[RequireType(typeof(MUITextureAsset))]
	public AssetManagerRef Image = string.Empty;
		
	public override string GetPrefabName()	{ return prefabName; }

	public override PoolRef SpawnPrefab() { return SpawnPrefab(GetPrefabName()); }
    public override PoolRef StubPrefab() { return StubPrefab(GetPrefabName()); }

    /// <summary>
    /// Adding a field to Dialog or DialogEntry needs a matching copy line here, or the spawned
    /// component keeps its prefab value.
    /// </summary>
    public override void PopulatePrefab(GameObject go)
	{
	    Dialog cmp = (Dialog)go.GetComponent(typeof(Dialog));
	
		cmp.prefabOverride	= prefabOverride;
		cmp.TextButton1		= TextButton1;
		cmp.TextButton2		= TextButton2;
		cmp.Title			= Title;
		cmp.Message			= Message;
		cmp.Image			= Image;	
	}
}
#endregion


#region DialogEntries
[JsonDataWrapper]
[System.Serializable]
public class DialogEntries
{
	public DialogEntry[]		entries;

	public void OnSave()
	{
		if(entries != null)
		{
	        // String.Compare orders a null displayName before any non-null name, so entries
	        // without a name sort first.
	        System.Array.Sort(entries, delegate(DialogEntry a, DialogEntry b) 
			{ 
				return String.Compare(a.displayName, b.displayName);
			});
		}
		
	}
}
#endregion





#region JsonManageWrapper

[System.Serializable]
public class GlobalDialogDataWrapper : JsonWrapper
{
	public GlobalDialogData data;
}


[System.Serializable]
public class DialogEntriesWrapper : JsonWrapper
{
	public DialogEntries data;
}
#endregion
