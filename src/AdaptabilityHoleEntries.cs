/*
 * Holds every adaptability hole entry; OnSave sorts them in place by displayName and does nothing
 * when the array is null.
 */
using System;

[Serializable]
[JsonDataWrapper]
public class AdaptabilityHoleEntries
{
	public AdaptabilityHoleEntry[] entries;

	public void OnSave()
	{
		if (this.entries != null)
		{
			Array.Sort<AdaptabilityHoleEntry>(this.entries, (AdaptabilityHoleEntry a, AdaptabilityHoleEntry b) => string.Compare(a.displayName, b.displayName));
		}
	}
}
