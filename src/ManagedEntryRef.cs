using System;
using System.Text;

/// <summary>
/// A serialized reference to a data entry by its id; 0 (nullRef) is none. A name converts to the id that the
/// entry of that name carries: the 32-bit FNV-1a hash of the name's UTF-8 bytes, with the top bit cleared
/// (so ids are positive, as the literal ids in the code are). "Gameplay" is 658794261.
/// </summary>
[Serializable]
public class ManagedEntryRef
{
	public int id;

	public ManagedEntryRef()
	{
	}

	public ManagedEntryRef(int id)
	{
		this.id = id;
	}

	public static ManagedEntryRef nullRef
	{
		get
		{
			return new ManagedEntryRef(0);
		}
	}

	/// <summary>
	/// The entry of this id as a T, or null.
	/// </summary>
	public T Get<T>() where T : ManagedEntry
	{
		return JsonManager.GetEntry<T>(id);
	}

	// --- conversions

	public static implicit operator ManagedEntryRef(int hash)
	{
		return new ManagedEntryRef(hash);
	}

	/// <summary>
	/// An empty name is none.
	/// </summary>
	public static implicit operator ManagedEntryRef(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return nullRef;
		}
		uint hash = 2166136261;
		foreach (byte b in Encoding.UTF8.GetBytes(name))
		{
			hash = unchecked((hash ^ b) * 16777619);
		}
		return new ManagedEntryRef((int)(hash & 0x7FFFFFFF));
	}

	public static explicit operator int(ManagedEntryRef r)
	{
		return (object)r == null ? 0 : r.id;
	}

	public static implicit operator ManagedEntryRefStruct(ManagedEntryRef r)
	{
		return new ManagedEntryRefStruct((int)r);
	}

	// --- equality by id; a null ref is the same as none

	public static bool operator ==(ManagedEntryRef a, ManagedEntryRef b)
	{
		return (int)a == (int)b;
	}

	public static bool operator !=(ManagedEntryRef a, ManagedEntryRef b)
	{
		return (int)a != (int)b;
	}

	public override bool Equals(object obj)
	{
		ManagedEntryRef other = obj as ManagedEntryRef;
		return (object)other != null && other.id == id;
	}

	public override int GetHashCode()
	{
		return id;
	}
}
