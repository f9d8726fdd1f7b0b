/*
 * Holds all awareness hole entries; OnSave orders them in place by displayName if the array
 * exists.
 */
using System;

[Serializable]
[JsonDataWrapper]
public class AwarenessHoleEntries
{
	public AwarenessHoleEntry[] entries;

	public void OnSave()
	{
		if (this.entries != null)
		{
			Array.Sort<AwarenessHoleEntry>(this.entries, (AwarenessHoleEntry a, AwarenessHoleEntry b) => string.Compare(a.displayName, b.displayName));
		}
	}
}
