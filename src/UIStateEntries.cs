/*
 * Stores all UI state entries; OnSave sorts them in place by displayName unless the array is null.
 */
using System;

[Serializable]
[JsonDataWrapper]
public class UIStateEntries
{
	public UIStateEntry[] entries;

	public void OnSave()
	{
		if (this.entries != null)
		{
			Array.Sort<UIStateEntry>(this.entries, (UIStateEntry a, UIStateEntry b) => string.Compare(a.displayName, b.displayName));
		}
	}
}
