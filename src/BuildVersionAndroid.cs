using UnityEngine;
using System;


[System.Serializable]
public class BuildVersionAndroid : ScriptableObject
{
    public int version;
    private static BuildVersionAndroid _instance;
    private const string path = "Assets/Core/BuildManager/Resources/BuildVersionAndroid.asset";
    public static BuildVersionAndroid instance
    {
        get
        {
            var t = typeof(BuildVersionAndroid);
            _instance = Util.ResourcesLoad(t.ToString(), t) as BuildVersionAndroid;
            if (_instance == null)
            {
                _instance = ScriptableObject.CreateInstance(t) as BuildVersionAndroid;
#if !UNITY_EDITOR
                GeneratedPlugin.DebugLogError("No BuildVersionAndroid!, Build Manager should be used to create builds");
#endif
            }
            return _instance;
        }
    }
}
