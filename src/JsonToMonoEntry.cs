using System;
using UnityEngine;

/// <summary>
/// A data entry that fills a pooled prefab: spawning it spawns the prefab through the pool and lets the entry
/// copy its fields onto the copy, before the copy's spawn hooks run.
/// </summary>
[Serializable]
public abstract class JsonToMonoEntry : ManagedEntry
{
	/// <summary>
	/// The asset name of the prefab that this entry fills.
	/// </summary>
	public abstract string GetPrefabName();

	/// <summary>
	/// Copies the entry's fields onto the components of a spawned copy.
	/// </summary>
	public abstract void PopulatePrefab(GameObject go);

	public virtual PoolRef SpawnPrefab()
	{
		return SpawnPrefab(GetPrefabName());
	}

	/// <summary>
	/// Spawns the named prefab at the origin, with no parent, filled from this entry.
	/// </summary>
	public PoolRef SpawnPrefab(string prefabName)
	{
		return Pool.instance.Spawn<PoolObject>(new PoolObject.SpawnParams(prefabName, Vector3.zero, Quaternion.identity, null, this));
	}

	public virtual PoolRef StubPrefab()
	{
		return StubPrefab(GetPrefabName());
	}

	/// <summary>
	/// Spawns the named prefab as SpawnPrefab does, but not filled: it keeps the prefab's own values.
	/// </summary>
	public PoolRef StubPrefab(string prefabName)
	{
		return Pool.instance.Spawn<PoolObject>(new PoolObject.SpawnParams(prefabName, Vector3.zero, Quaternion.identity, null, null));
	}
}
