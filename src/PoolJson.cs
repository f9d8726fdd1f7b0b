using UnityEngine;

/// <summary>
/// A pooled object that a data entry (JsonToMonoEntry) fills: the pool lets the entry copy its fields onto the
/// object before OnJsonSpawn runs.
/// </summary>
public class PoolJson : PoolObject
{
	/// <summary>
	/// Seconds of game time since this spawn.
	/// </summary>
	public float timer
	{
		get
		{
			return Time.time - spawnTime;
		}
	}

	public override void OnSpawn()
	{
		OnJsonSpawn();
	}

	/// <summary>
	/// After the entry's fields are on the object.
	/// </summary>
	public virtual void OnJsonSpawn()
	{
	}
}
