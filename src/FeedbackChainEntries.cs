/*
 * Stores all feedback chain entries; OnSave sorts them in place by displayName and skips a null
 * array.
 */
using System;

[Serializable]
[JsonDataWrapper]
public class FeedbackChainEntries
{
	public FeedbackChainEntry[] entries;

	public void OnSave()
	{
		if (this.entries != null)
		{
			Array.Sort<FeedbackChainEntry>(this.entries, (FeedbackChainEntry a, FeedbackChainEntry b) => string.Compare(a.displayName, b.displayName));
		}
	}
}
