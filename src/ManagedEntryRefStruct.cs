/// <summary>
/// The id of a data entry, as taken by Dialog.DoDialog and MUIText.SetText; 0 is none.
/// </summary>
public struct ManagedEntryRefStruct
{
	public int id;

	public ManagedEntryRefStruct(int id)
	{
		this.id = id;
	}

	/// <summary>
	/// The entry of this id as a T, or null.
	/// </summary>
	public T Get<T>() where T : ManagedEntry
	{
		return JsonManager.GetEntry<T>(id);
	}

	public static implicit operator ManagedEntryRefStruct(int hash)
	{
		return new ManagedEntryRefStruct(hash);
	}
}
