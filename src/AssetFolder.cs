/*
 * Accepts only exact-type AssetManagerResource objects with a non-null obj payload. stringKeys[j]
 * holds the lookup key for dataList[j].
 */
using System.Collections.Generic;
using UnityEngine;


public class AssetFolder : FolderReferencer {
    public bool bundled;
    
    public List<string> stringKeys = new List<string>();

    public override bool ObjectShouldBeAdded(Object o)
    {
        if (!o)
        {
            return false;
        }
        // Exact type match, so subclasses of AssetManagerResource are rejected.
        if (o.GetType() == typeof(AssetManagerResource))
        {
            AssetManagerResource r = (AssetManagerResource)o;
            if (r.obj == null)
            {
                GeneratedPlugin.DebugLogError("AssetManagerResource " + r.name + " has no data");
                return false;
            }
            return true;
        }
        return false;
    }
}
