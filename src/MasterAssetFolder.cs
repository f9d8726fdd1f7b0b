/*
 * Indexes the asset folders: only AssetFolder objects are accepted into its list, and its lookups
 * search across them. GetRemapName maps an object name to the key stored with it.
 * EditorGetBundleObject finds a loose asset, a folder, or an item inside a folder by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class MasterAssetFolder : FolderReferencer
{
    public List<Object> LooseAssetList = new List<Object>();

    public override bool ObjectShouldBeAdded(Object o)
    {
        if (!o)
        {
            return false;
        }
        if(o.GetType() == typeof(AssetFolder))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the key of the first matching item, scanning folders and their items in order.
    /// Returns an empty string when nothing matches.
    /// </summary>
    public string GetRemapName(string nameIn)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            // The cast assumes every entry is an AssetFolder, the only type ObjectShouldBeAdded
            // accepts.
            AssetFolder af = (AssetFolder)dataList[i];
            for (int j = 0; j < af.dataList.Count; j++)
            {
                if (af.dataList[j].name == nameIn)
                {
                    return af.stringKeys[j];
                }
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Drops the first character and removes ".AssetFolder", e.g. "_Menus.AssetFolder" becomes
    /// "Menus". The name must not be empty.
    /// </summary>
    public static string getAssetFolderName(AssetFolder af)
    {
        string folderName = af.name.Substring(1, af.name.Length - 1);
        folderName = folderName.Replace(".AssetFolder", string.Empty);
        return folderName;
    }

    /// <summary>
    /// Searches loose assets first, then each folder's own name, then that folder's items; the
    /// first match wins.
    /// </summary>
    public Object EditorGetBundleObject(string nameIn)
    {
        foreach (var o in LooseAssetList)
        {
            if (o.name == nameIn)
            {
                return o;
            }
        }
        for (int i = 0; i < dataList.Count; i++)
        {
            AssetFolder af = (AssetFolder)dataList[i];
            if (getAssetFolderName(af) == nameIn)
            {
                return af;
            }
            for (int j = 0; j < af.dataList.Count; j++)
            {
                if (af.dataList[j].name == nameIn)
                {
                    return af.dataList[j];
                }
            }
        }
        return null;
    }
}
