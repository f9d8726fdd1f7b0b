/*
 * Collects all adaptability maze object entries; OnSave orders them in place by displayName unless
 * the array is null.
 */
using System;

[Serializable]
[JsonDataWrapper]
public class AdaptabilityMazeObjectEntries
{
	public AdaptabilityMazeObjectEntry[] entries;

	public void OnSave()
	{
		if (this.entries != null)
		{
			Array.Sort<AdaptabilityMazeObjectEntry>(this.entries, (AdaptabilityMazeObjectEntry a, AdaptabilityMazeObjectEntry b) => string.Compare(a.displayName, b.displayName));
		}
	}
}
