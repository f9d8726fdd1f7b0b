using System;
using UnityEngine;

/// <summary>
/// GeneratedBuildData needs to be in resources because build manager manipulates generated build data file using this class as a storage mechanism.
/// CONCLUSION: this class cannot be stored in plugins and referenced from there
/// </summary>
[System.Serializable]
public class GeneratedBuildData : ScriptableObject
{
    private const string assetName = "GeneratedBuildData";
    private const string path = "Assets/Core/BuildManager/Resources/GeneratedBuildData.asset";
    private static GeneratedBuildData _instance = null;
    public static GeneratedBuildData instance
    {
        get
        {
            _instance = Util.ResourcesLoad(assetName, typeof(GeneratedBuildData)) as GeneratedBuildData;
            if (_instance == null)
            {
                _instance = ScriptableObject.CreateInstance(typeof(GeneratedBuildData)) as GeneratedBuildData;
#if !UNITY_EDITOR
                GeneratedPlugin.DebugLogError("No GeneratedBuildData!, are you using the build manager to make builds");
#endif
            }
            return _instance;
        }
    }

    public BuildMode type = BuildMode.release;
    public PlayerIOBuildMode playerIOType;
    public double oaDate;
    public string sourceVersion = string.Empty;
    public static BuildSetting _build;
    public ManagedEntryRef buildRef = ManagedEntryRef.nullRef;
    public static BuildSetting build
    {
        get
        {
            if (_build == null)
            {
                if (instance.buildRef != ManagedEntryRef.nullRef)
                {
                    _build = instance.buildRef.Get<BuildSetting>();
                }
                if (_build == null)
                {
                    _build = new BuildSetting();
                    _build.displayName = "Unknown";
                    GeneratedPlugin.DebugLogWarning("no build set - creating a temp build\n");
                }
            }
            return _build;
        }
    }
}
