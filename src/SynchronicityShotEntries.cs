/*
 * Holds all synchronicity shot entries; OnSave reorders them in place by displayName when present.
 */
using System;

[Serializable]
[JsonDataWrapper]
public class SynchronicityShotEntries
{
	public SynchronicityShotEntry[] entries;

	public void OnSave()
	{
		if (this.entries != null)
		{
			Array.Sort<SynchronicityShotEntry>(this.entries, (SynchronicityShotEntry a, SynchronicityShotEntry b) => string.Compare(a.displayName, b.displayName));
		}
	}
}
