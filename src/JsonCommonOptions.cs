/*
 * Describes JSON-backed data: a load setting pairs a type, key, folder and list flag with a setter
 * that receives the loaded object, and a sync setting pairs a type, table, key, folder and hash
 * code. Option assets override the two virtual methods to supply these lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TuningDataLoadSetting
{
	public TuningDataLoadSetting(Type type, string key, bool isList, RemoteSyncFolderRef folderRef, Action<object> setter)
	{
		this.type = type;
		this.key = key;
		this.isList = isList;
		this.folderRef = folderRef;
		this.setter = setter;
	}
	
	public Type					type;
	public string				key;
	public bool					isList;
	public RemoteSyncFolderRef 	folderRef;
	public Action<object>		setter;
}

public class JsonSyncSetting
{
	public JsonSyncSetting(Type type, string table, string key, RemoteSyncFolderRef folderRef, int hashCode)
	{
		this.type = type;
		this.table = table;
		this.key = key;
		this.folderRef = folderRef;
		this.hashCode = hashCode;
	}
	
	public Type						type;
	public string					table;
	public string					key;
	public RemoteSyncFolderRef 		folderRef;
	public int						hashCode;
}


public abstract class JsonCommonOptions : ScriptableObject 
{
	// Meant to be override, should not be abstract as each scriptable asset, don't neee to have any data(json loading)
	public virtual List<TuningDataLoadSetting> GetLoadSettingList()	{ return new List<TuningDataLoadSetting>(); }
	/// <summary>
	/// Like the load list, it returns a new empty list on each call, so assets without sync data
	/// need no override.
	/// </summary>
	public virtual List<JsonSyncSetting> GetSyncSettingsList()		{ return new List<JsonSyncSetting>(); }
}
