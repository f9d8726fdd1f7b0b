/*
 * Holds all game metadata entries; OnSave reorders them in place by displayName when present.
 */
using System;

[Serializable]
[JsonDataWrapper]
public class GameMetaDataEntries
{
	public GameMetaDataEntry[] entries;

	public void OnSave()
	{
		if (this.entries != null)
		{
			Array.Sort<GameMetaDataEntry>(this.entries, (GameMetaDataEntry a, GameMetaDataEntry b) => string.Compare(a.displayName, b.displayName));
		}
	}
}
