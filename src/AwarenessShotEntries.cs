/*
 * Collects all awareness shot entries, and OnSave sorts them in place by displayName when not
 * null.
 */
using System;

[Serializable]
[JsonDataWrapper]
public class AwarenessShotEntries
{
	public AwarenessShotEntry[] entries;

	public void OnSave()
	{
		if (this.entries != null)
		{
			Array.Sort<AwarenessShotEntry>(this.entries, (AwarenessShotEntry a, AwarenessShotEntry b) => string.Compare(a.displayName, b.displayName));
		}
	}
}
