/*
 * Holds all intention shot entries; OnSave orders them in place by displayName if the array
 * exists.
 */
using System;

[Serializable]
[JsonDataWrapper]
public class IntentionShotEntries
{
	public IntentionShotEntry[] entries;

	public void OnSave()
	{
		if (this.entries != null)
		{
			Array.Sort<IntentionShotEntry>(this.entries, (IntentionShotEntry a, IntentionShotEntry b) => string.Compare(a.displayName, b.displayName));
		}
	}
}
