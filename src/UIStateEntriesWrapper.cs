/// <summary>
/// Serializable JsonWrapper subclass carrying UIStateEntries in its single public data field.
/// </summary>
[System.Serializable]
public class UIStateEntriesWrapper : JsonWrapper
{
	public UIStateEntries		data;
}
