using UnityEngine;
using System;


[System.Serializable]
public class BuildVersioniPhone : ScriptableObject
{
    public int version;
    private static BuildVersioniPhone _instance;
    private const string path = "Assets/Core/BuildManager/Resources/BuildVersioniPhone.asset";
    public static BuildVersioniPhone instance
    {
        get
        {
            var t = typeof(BuildVersioniPhone);
            _instance = Util.ResourcesLoad(t.ToString(), t) as BuildVersioniPhone;
            if (_instance == null)
            {
                _instance = ScriptableObject.CreateInstance(t) as BuildVersioniPhone;
#if !UNITY_EDITOR
                GeneratedPlugin.DebugLogError("No BuildVersioniPhone!, Build Manager should be used to create builds");
#endif
            }
            return _instance;
        }
    }
}
