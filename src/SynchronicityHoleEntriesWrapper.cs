/// <summary>
/// Serializable JsonWrapper subclass carrying SynchronicityHoleEntries in its single public data
/// field.
/// </summary>
[System.Serializable]
public class SynchronicityHoleEntriesWrapper : JsonWrapper
{
	public SynchronicityHoleEntries		data;
}
