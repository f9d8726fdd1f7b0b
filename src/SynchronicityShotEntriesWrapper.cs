/// <summary>
/// Serializable JsonWrapper subclass carrying SynchronicityShotEntries in its single public data
/// field.
/// </summary>
[System.Serializable]
public class SynchronicityShotEntriesWrapper : JsonWrapper
{
	public SynchronicityShotEntries		data;
}
