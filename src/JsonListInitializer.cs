using System;
using UnityEngine;
using System.Reflection;

//j MUIList wrapper that uses json to spawn its list!
[AddComponentMenu("DALVERO/UI/Json List Initializer")]
[ExecuteInEditMode]
public class JsonListInitializer : MonoBehaviour
{
	[RequireType(typeof(JsonListInitializerDataWrapper))]
	public RemoteSyncFolderRef listDataPath;
	public bool spawnAdvancedButton;


	/// <summary>
	/// Reads the entries array by reflection, so any data class with a public entries field of
	/// ManagedEntryRef[] works here.
	/// </summary>
	public void CreateList()
	{
		object listData = JsonManager.JsonData[listDataPath];
		Type listType = listData.GetType();

		FieldInfo entriesInfo = listType.GetField("entries");
		ManagedEntryRef[] entriesArray = (ManagedEntryRef[])entriesInfo.GetValue(listData);

		MUIList list = (MUIList)this.GetComponent(typeof(MUIList));
		if (list == null)
		{
			GeneratedPlugin.DebugLogError("unable to find list?");
			return;
		}

		// Entries whose reference does not resolve to a JsonToMonoEntry are skipped in the plain
		// route.
		foreach (ManagedEntryRef listEntry in entriesArray)
		{
			JsonToMonoEntry prefabEntry = null;
			if (!spawnAdvancedButton)
			{
				prefabEntry = listEntry.Get<JsonToMonoEntry>();
				if (prefabEntry != null)
					list.AddListElement(prefabEntry.SpawnPrefab());
			}
			//j use this route if we want to override with a specialized button
			else
			{
				// Wraps the entry in an advanced button but spawns it with the wrapped entry's own
				// prefab name.
				prefabEntry = new MUIButtonAdvancedListObjectEntry() { elementEntry = listEntry };
				if (prefabEntry != null)
					list.AddListElement(prefabEntry.SpawnPrefab(listEntry.Get<JsonToMonoEntry>().GetPrefabName()));
			}
		}
	}
}

// build this into the _InitialSyncManifest.json if we want to initialize a list from Json Data
[Serializable]
[JsonDataWrapper]
public class JsonListInitializerData
{
	[RequireType(typeof(JsonToMonoEntry))]
	public ManagedEntryRef[] entries;
}

[Serializable]
public class JsonListInitializerDataWrapper : JsonWrapper
{
	public JsonListInitializerData data;
}
