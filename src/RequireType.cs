/// <summary>
/// Marks a reference field (ManagedEntryRef, AssetManagerRef, RemoteSyncFolderRef) with the type it must point at.
/// </summary>
public class RequireType : System.Attribute
{
	public System.Type type;

	public RequireType(System.Type type)
	{
		this.type = type;
	}
}
