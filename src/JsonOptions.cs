/*
 * Gives lazy access to the JsonOptions asset, loaded by type name through Util.ResourcesLoad and
 * cached once non-null. It also declares serializable wrappers that each pair a global JSON data
 * class with one data field.
 */
using System.Collections.Generic;
using UnityEngine;

public class JsonOptions : JsonCommonOptions
{
	private static JsonOptions _instance;

	public static JsonOptions instance
	{
		get
		{
			if (_instance == null)
			{
				System.Type  wantedType = typeof(JsonOptions);
				_instance = Util.ResourcesLoad(typeof(JsonOptions).Name, wantedType) as JsonOptions;
				if (_instance == null)
				{
				}
			}

			return _instance;
		}
    }

    /// <summary>
    /// Returns the base class's load settings unchanged; entries added to loadSettingList before
    /// the return would extend them.
    /// </summary>
    public override System.Collections.Generic.List<TuningDataLoadSetting> GetLoadSettingList()
    {
        List<TuningDataLoadSetting> loadSettingList = base.GetLoadSettingList();

        return loadSettingList;
    }

    /// <summary>
    /// Returns the base class's sync settings unchanged, in the same way as the load settings.
    /// </summary>
    public override System.Collections.Generic.List<JsonSyncSetting> GetSyncSettingsList()
    {
        List<JsonSyncSetting> syncSettingsList = base.GetSyncSettingsList();

        return syncSettingsList;
    }

}

#region Wrappers
/// <summary>
/// Each wrapper extends JsonWrapper and holds a single data field of its matching global data type.
/// </summary>
[System.Serializable]
public class GlobalLocalizedStringDataWrapper : JsonWrapper
{
	public GlobalLocalizedStringData data;
}

[System.Serializable]
public class GlobalPoolSoundDataWrapper : JsonWrapper
{
	public GlobalPoolSoundData data;
}
#endregion
