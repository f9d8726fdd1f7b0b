using UnityEngine;
using System;


/// <summary>
/// this class only exists to prevent using the version of the build in Resources that isn't done yet
/// </summary>
[System.Serializable]
public class BuildVersion : ScriptableObject
{
    public static int version
    {
        get
        {
            // Always reads and writes the Android version asset, whatever the target platform.
            return BuildVersionAndroid.instance.version;
        }
        set
        {
            BuildVersionAndroid.instance.version = value;
        }
    }
}
