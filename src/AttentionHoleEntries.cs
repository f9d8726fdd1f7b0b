/*
 * Holds all attention hole entries, and OnSave reorders them in place by displayName when present.
 */
using System;

[Serializable]
[JsonDataWrapper]
public class AttentionHoleEntries
{
	public AttentionHoleEntry[] entries;

	public void OnSave()
	{
		if (this.entries != null)
		{
			Array.Sort<AttentionHoleEntry>(this.entries, (AttentionHoleEntry a, AttentionHoleEntry b) => string.Compare(a.displayName, b.displayName));
		}
	}
}
