/*
 * Holds the serialized array of more-games entries. On save it sorts the entries by display name
 * with string.Compare, which puts a null name before any non-null one. The two wrapper classes
 * each carry one payload object for JSON storage.
 */
using System;

[Serializable]
[JsonDataWrapper]
public class DialogMoreGamesEntries
{
	public DialogMoreGamesEntry[] entries;

	public void OnSave()
	{
		if (entries != null)
		{
			Array.Sort(entries, (DialogMoreGamesEntry a, DialogMoreGamesEntry b) => 
			{ 
				return string.Compare(a.displayName, b.displayName);
			} );
		}
	}
}

[Serializable]
public class DialogElementUnlocalizedEntriesWrapper : JsonWrapper
{
	public DialogElementUnlocalizedEntries data;
}

[Serializable]
public class DialogMoreGamesEntriesWrapper : JsonWrapper
{
	public DialogMoreGamesEntries data;
}
