/*
 * Captures Unity log messages into an in-memory list and shows them as rows in one list view. The
 * details of the chosen row go in a second list view. The log callback only appends and sets a
 * dirty flag, and PoolUpdate rebuilds the rows at most once per update. Selecting a row passes its
 * entry index back here, so the description view can be filled from the stored message and stack
 * trace.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugConsole : PoolScreen
{
	const int MaxVisibleElements = 6;

	public MUIList consoleList;
	public MUIList descList;

	List<LogEntry> entries = new List<LogEntry>();
	bool needsUpdate;
	int curListEntry;

	public struct LogEntry
	{
		public LogType type;
		public string entry;
		public string stack;
		public LogEntry(LogType type, string entry, string stack)
		{
			this.type = type;
			this.entry = entry;
			this.stack = stack;
		}
	}

	/// <summary>
	/// Static, so only the first console to spawn registers its callback; later instances rely on
	/// that one registration.
	/// </summary>
	static bool logCallbackAttached = false;
	public override void OnScreenSpawn()
	{
		if (!logCallbackAttached)
		{
			Application.RegisterLogCallback(LogCallback);
			logCallbackAttached = true;
		}
	}

	public void Clear()
	{
		entries.Clear();
		consoleList.Clear();
		curListEntry = 0;
		// Sets the dirty flag so the next PoolUpdate rebuilds the now-empty list.
		needsUpdate = true;
	}

	public void OnGUI()
	{
		if (GUILayout.Button("Create log"))
		{
			Debug.Log("SOME DATA " + UnityEngine.Random.value);
		}
	}

	public override void PoolUpdate()
	{
		if (needsUpdate)
		{
			UpdateList();
			needsUpdate = false;
		}
	}

	/// <summary>
	/// Only records the entry and marks the list dirty; ten logs in one frame cause a single
	/// rebuild.
	/// </summary>
	void LogCallback(string entry, string stack, LogType type)
	{
		entries.Add(new LogEntry(type, entry, stack));
		needsUpdate = true;
	}

	void UpdateList()
	{
		// Rows are rebuilt from curListEntry onward, and each row stores its index i so a click
		// can find its entry again.
		consoleList.Clear();
		int maxEntry = Mathf.Min(entries.Count + MaxVisibleElements, entries.Count);
		for (int i = curListEntry; i < maxEntry; i++)
		{
			ElementConsoleErrorEntry entry = new ElementConsoleErrorEntry();
			entry.title = entries[i].entry;
			entry.description = entries[i].stack;
			entry.entryIdx = i;
			entry.selectedCallback = OnElementSelected;
			PoolRef pr = entry.SpawnPrefab();
			consoleList.AddListElement(pr);
		}
	}

	void OnElementSelected(int elemIdx)
	{
		descList.Clear();
		ElementConsoleDescriptionEntry entry = new ElementConsoleDescriptionEntry();
		// The message and stack trace are joined with a blank line between them.
		entry.description = entries[elemIdx].entry + "\n\n" + entries[elemIdx].stack;
		PoolRef pr = entry.SpawnPrefab();
		descList.AddListElement(pr);
	}
}
