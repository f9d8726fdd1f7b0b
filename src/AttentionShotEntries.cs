/*
 * Stores all attention shot entries; OnSave sorts them in place by displayName unless the array is
 * null.
 */
using System;

[Serializable]
[JsonDataWrapper]
public class AttentionShotEntries
{
	public AttentionShotEntry[] entries;

	public void OnSave()
	{
		if (this.entries != null)
		{
			Array.Sort<AttentionShotEntry>(this.entries, (AttentionShotEntry a, AttentionShotEntry b) => string.Compare(a.displayName, b.displayName));
		}
	}
}
