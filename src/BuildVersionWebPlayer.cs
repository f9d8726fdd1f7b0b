using UnityEngine;
using System;



[System.Serializable]
public class BuildVersionWebPlayer : ScriptableObject
{
    public int version;
    private static BuildVersionWebPlayer _instance;
    private const string path = "Assets/Core/BuildManager/Resources/BuildVersionWebPlayer.asset";
    public static BuildVersionWebPlayer instance
    {
        get
        {
            var t = typeof(BuildVersionWebPlayer);
            _instance = Util.ResourcesLoad(t.ToString(), t) as BuildVersionWebPlayer;
            if (_instance == null)
            {
                _instance = ScriptableObject.CreateInstance(t) as BuildVersionWebPlayer;
#if !UNITY_EDITOR
                GeneratedPlugin.DebugLogError("No BuildVersionWebPlayer!, Build Manager should be used to create builds");
#endif
            }
            return _instance;
        }
    }
}
