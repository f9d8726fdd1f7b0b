/*
 * Serializable list of sound entries whose OnSave sorts them by display name, leaving a null array
 * alone.
 */
using System;
using EMTween;
using UnityEngine;

[Serializable]
[JsonDataWrapper]
public class PoolSoundEntries
{
    public PoolSoundEntry[] entries;
	#region Utility
	public void OnSave()
	{
		if( entries!=null )
		{
			Array.Sort(
				entries,
				(a,b)=> string.Compare(a.displayName,b.displayName));
		}
	}
	#endregion Utility
}
