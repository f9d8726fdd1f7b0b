/// <summary>
/// Names one data file: the file Resources/name.json, whose wrapper class has the same name. JsonManager.JsonData
/// is keyed by it, so two refs with the same name find the same data.
/// </summary>
[System.Serializable]
public class RemoteSyncFolderRef
{
	public string name = string.Empty;

	public RemoteSyncFolderRef()
	{
	}

	public RemoteSyncFolderRef(string name)
	{
		this.name = name;
	}

	public override bool Equals(object obj)
	{
		RemoteSyncFolderRef other = obj as RemoteSyncFolderRef;
		return other != null && other.name == name;
	}

	public override int GetHashCode()
	{
		return name == null ? 0 : name.GetHashCode();
	}
}
