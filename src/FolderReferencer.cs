using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An asset that lists other assets (AssetFolder, MasterAssetFolder, IconFolder); subclasses say which objects
/// belong in the list.
/// </summary>
public class FolderReferencer : ScriptableObject
{
	public List<Object> dataList = new List<Object>();

	public virtual bool ObjectShouldBeAdded(Object o)
	{
		return o != null;
	}
}
