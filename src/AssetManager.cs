/*
 * Maps string keys to Unity objects in a static dictionary and checks it first on every lookup. If
 * that fails, it loads an AssetManagerResource from Resources and unwraps its payload.
 * LoadAssetFolder fills the dictionary from an AssetFolder's parallel dataList and stringKeys, and
 * AddAsset inserts single entries, as bundle loading does. AssetManagerRefStruct and
 * AssetManagerRef are name-based keys that convert implicitly to string, so either can be passed
 * wherever a lookup name is needed. The storage entry types pair an object with its type name for
 * serialized, JSON-wrapped data.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetManager {
    public const string resourceDir = "Assets/Core/AssetManager/Resources/";
    public const string looseBundleDir = "Assets/Core/AssetManager/AssetFolders/LooseBundleAssets/";
    public const string assetFoldersDir = "Assets/Core/AssetManager/AssetFolders/";
    public const string assetFoldersResourceDir = "Assets/Core/AssetManager/AssetFolders/Resources/";
    public const string masterAssetFolderPath = "Assets/Core/AssetManager/AssetFolders/_AssetFolders.MasterAssetFolder.asset";

    /// <summary>
    /// Shared by every lookup. A later write to the same key replaces the earlier one, and objects
    /// loaded by the Resources fallback are never added here, so each miss loads again.
    /// </summary>
    private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

    /// <summary>
    /// The folder itself is found through GetAsset, so it must be reachable by name. A missing
    /// folder logs an error and adds nothing.
    /// </summary>
    public static void LoadAssetFolder(AssetManagerRefStruct name)
    {
        AssetFolder af = GetAsset<AssetFolder>(name);
        if (af != null)
        {
            for (int j = 0; j < af.dataList.Count; j++)
            {
                Object o = af.dataList[j];
                // Example: dataList [a, b] with stringKeys ["x", "y"] stores x→a and y→b.
                // stringKeys must have at least as many items as dataList.
                assets[af.stringKeys[j]] = o;
            }
        }
    }

    public static void AddAsset(string name, Object o)
    {
        assets[name] = o;
    }
    /// <summary>
    /// Loads the AssetManagerResource named name from Resources and returns its obj cast to T. It
    /// returns null if the resource is absent, empty or of another type. The type argument is used
    /// only in the mismatch message.
    /// </summary>
    private static T GetAMR<T>(string name, System.Type type) where T : Object
    {
        T result = null;
        var amr = (AssetManagerResource)Util.ResourcesLoad(name, typeof(AssetManagerResource));
        if (amr != null)
        {
            if(amr.obj == null)
            {
                GeneratedPlugin.DebugLogError("amr.obj == null");
            }
            else
            {
                result = amr.obj as T;
                if (result == null)
                {
                    GeneratedPlugin.DebugLogError("Asset manager type mismatch " + name + " have " + amr.obj.GetType() + " want " + type);
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Goes to Resources only when the dictionary gave nothing usable for T; otherwise obj is
    /// returned unchanged.
    /// </summary>
    protected static object GetAsset<T>(T obj, AssetManagerRefStruct name, System.Type type) where T : Object
    {
        if (obj == null)
        {
            obj = GetAMR<T>(name, type);
        }
        return obj;
    }

    public static T GetAsset<T>(AssetManagerRefStruct name, bool isRequired = true) where T : Object
    {
        // Empty names return null without logging, even when isRequired is true.
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        T result = null;
        Object o = null;
        if (assets.TryGetValue(name, out o))
        {
            // A dictionary hit of the wrong type becomes null here and so falls through to the
            // Resources fallback.
            result = o as T;
        }
        result = GetAsset(result, name, typeof(T)) as T;
        // isRequired only controls the error log; a miss returns null either way.
        if (result == null && isRequired)
        {
            GeneratedPlugin.DebugLogError("couldn't find asset " + name);
        }
        return result;
    }
}


/// <summary>
/// Name-only key. Implicit conversions from string or AssetManagerRef, and back to string, are how
/// GetAsset and GetAMR receive their name.
/// </summary>
public class AssetManagerRefStruct {
    public string name = string.Empty;

    public AssetManagerRefStruct(string name)
    {
        this.name = name;
    }

    /// <summary>
    /// Uses the default isRequired of true, so a miss logs an error and returns null.
    /// </summary>
    public T Get<T>() where T : Object
    {
        return AssetManager.GetAsset<T>(this);
    }

    public static implicit operator string(AssetManagerRefStruct amrs)
    {
        return amrs.name;
    }
    public static implicit operator AssetManagerRefStruct(string s)
    {
        return new AssetManagerRefStruct(s);
    }
    /// <summary>
    /// Goes through AssetManagerRef's string conversion, so only the name is carried over and guid
    /// and type are dropped.
    /// </summary>
    public static implicit operator AssetManagerRefStruct(AssetManagerRef mer)
    {
        return new AssetManagerRefStruct(mer);
    }
}
/// <summary>
/// Serializable asset reference. Lookups and equality use name alone; guid and type are only
/// carried as stored data.
/// </summary>
[System.Serializable]
[UseDALVEROPropertyDrawer("AssetManagerRefDrawer")]
public class AssetManagerRef {
    [System.NonSerialized, HideInInspector]
    public Object _object;
    public string name = string.Empty;
    public string guid = string.Empty;
    public string type = string.Empty;

    public AssetManagerRef()
    {
    }

    public AssetManagerRef(string nameIn)
    {
        name = nameIn;
    }

    public AssetManagerRef(string nameIn, string guidIn, string typeIn)
    {
        name = nameIn;
        guid = guidIn;
        type = typeIn;
    }

    public T Get<T>() where T : Object
    {
        return new AssetManagerRefStruct(this).Get<T>();
    }

    /// <summary>
    /// Also equal to a plain string with the same name, e.g. a ref named "hero" Equals "hero".
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is AssetManagerRef)
        {
            return this == (AssetManagerRef)obj;
        }
        if (obj is string)
        {
            return this == new AssetManagerRef((string)obj);
        }
        return false;
    }
    /// <summary>
    /// Hashes name only, which keeps hashing consistent with the name-only equality.
    /// </summary>
    public override int GetHashCode()
    {
        return this.name.GetHashCode();
    }
    public override string ToString()
    {
        return this.name;
    }
    public static bool operator ==(AssetManagerRef a, AssetManagerRef b)
    {
        // Casting to object keeps these null checks from recursing into this operator.
        if ((object)a == null && (object)b == null)
        {
            return true;
        }
        else if ((object)a == null)
        {
            return false;
        }
        else if ((object)b == null)
        {
            return false;
        }
        return a.name == b.name;
    }
    public static bool operator !=(AssetManagerRef a, AssetManagerRef b)
    {
        return !(a == b);
    }
    public static implicit operator string(AssetManagerRef amr)
    {
        return amr.name;
    }
    public static implicit operator AssetManagerRef(string name)
    {
        return new AssetManagerRef(name);
    }
}
/// <summary>
/// Wrapper asset whose obj is the real payload. AssetFolder rejects instances with no obj, and
/// GetAMR unwraps it.
/// </summary>
public class AssetManagerResource : ScriptableObject {
    public Object obj;
}
/// <summary>
/// Serialized entry that keeps the object together with its runtime type name.
/// </summary>
[System.Serializable]
[UseDALVEROPropertyDrawer("AssetStorageEntryDrawer")]
public class AssetStorageEntry {
    public string type;
    [SerializeField]
    internal Object o;

    public AssetStorageEntry()
    {

    }
    /// <summary>
    /// oIn must not be null because its type name is read. The implicit conversion from Object uses
    /// this constructor too.
    /// </summary>
    public AssetStorageEntry(Object oIn)
    {
        o = oIn;
        type = oIn.GetType().ToString();
    }
    /// <summary>
    /// Always reads as empty and ignores assignments.
    /// </summary>
    public string guid
    {
        get
        {
            return string.Empty;
        }
        set{}
    }

    public static implicit operator Object(AssetStorageEntry amse)
    {
        return amse.o;
    }
    public static implicit operator AssetStorageEntry(Object o)
    {
        return new AssetStorageEntry(o);
    }
}

[System.Serializable]
[JsonDataWrapper]
public class AssetStorageData {
    public AssetStorageEntry[] entries;
}

/// <summary>
/// Here o is internal without SerializeField, so Unity does not serialize it; only guid and type
/// persist.
/// </summary>
[System.Serializable]
[UseDALVEROPropertyDrawer("AssetStorageEntryUnlinkedDrawer")]
public class AssetStorageEntryUnlinked {
    public string guid;
    public string type;
    internal Object o;

    public AssetStorageEntryUnlinked()
    {
    }

    public AssetStorageEntryUnlinked(Object oIn)
    {
        o = oIn;
    }
    public Object GetObject()
    {
        return o;
    }
    /// <summary>
    /// Logs an error on every use yet still returns the object, whereas GetObject returns it
    /// silently.
    /// </summary>
    public static implicit operator Object(AssetStorageEntryUnlinked amse)
    {
        GeneratedPlugin.DebugLogError("AssetStorageEntryUnlinked should only be used in editor");
        return amse.o;
    }
    public static implicit operator AssetStorageEntryUnlinked(Object o)
    {
        return new AssetStorageEntryUnlinked(o);
    }
}

[System.Serializable]
[JsonDataWrapper]
public class AssetStorageDataUnlinked {
    public AssetStorageEntryUnlinked[] entries;
}
