/*
 * Stores all synchronicity hole entries; OnSave sorts them in place by displayName and skips a
 * null array.
 */
using System;

[Serializable]
[JsonDataWrapper]
public class SynchronicityHoleEntries
{
	public SynchronicityHoleEntry[] entries;

	public void OnSave()
	{
		if (this.entries != null)
		{
			Array.Sort<SynchronicityHoleEntry>(this.entries, (SynchronicityHoleEntry a, SynchronicityHoleEntry b) => string.Compare(a.displayName, b.displayName));
		}
	}
}
