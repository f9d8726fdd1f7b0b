/*
 * Stores every adaptability shot entry; OnSave sorts them in place by displayName and skips a null
 * array.
 */
using System;

[Serializable]
[JsonDataWrapper]
public class AdaptabilityShotEntries
{
	public AdaptabilityShotEntry[] entries;

	public void OnSave()
	{
		if (this.entries != null)
		{
			Array.Sort<AdaptabilityShotEntry>(this.entries, (AdaptabilityShotEntry a, AdaptabilityShotEntry b) => string.Compare(a.displayName, b.displayName));
		}
	}
}
