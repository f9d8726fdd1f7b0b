/*
 * Stores all intention hole entries; OnSave sorts them in place by displayName unless the array is
 * null.
 */
using System;

[Serializable]
[JsonDataWrapper]
public class IntentionHoleEntries
{
	public IntentionHoleEntry[] entries;

	public void OnSave()
	{
		if (this.entries != null)
		{
			Array.Sort<IntentionHoleEntry>(this.entries, (IntentionHoleEntry a, IntentionHoleEntry b) => string.Compare(a.displayName, b.displayName));
		}
	}
}
