// Stands in for the GameAnalytics legacy Unity SDK (GA_Queue): keeps every event it is given, in
// order, and logs it; nothing is submitted to a server.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GA_Queue
{
	public static List<Hashtable> Items = new List<Hashtable>();

	public static void AddItem(Hashtable parameters, GA_Submit.CategoryType type, bool stack)
	{
		Items.Add(parameters);

		// Sorted by name, as a Hashtable's own order changes from run to run.
		List<string> fields = new List<string>();
		foreach (DictionaryEntry field in parameters)
		{
			fields.Add(field.Key + "=" + field.Value);
		}
		fields.Sort(System.StringComparer.Ordinal);
		Debug.Log("GA " + type + ": " + string.Join(", ", fields.ToArray()));
	}
}
