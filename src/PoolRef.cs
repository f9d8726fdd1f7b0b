using UnityEngine;

/// <summary>
/// A handle to one spawn of a pooled object. It is valid from the spawn until that object is despawned or
/// killed; after that it gives null (gameObject, transform, GetPoolObject) and ignores Despawn, even when the pool
/// has since handed the same object to another spawn. The default PoolRef is a handle to nothing.
/// </summary>
public struct PoolRef
{
	PoolObject poolObject;
	int spawnId;
	PoolObjectSpawnInterface _parameters;

	internal PoolRef(PoolObject poolObject, PoolObjectSpawnInterface parameters)
	{
		this.poolObject = poolObject;
		this.spawnId = poolObject.spawnId;
		this._parameters = parameters;
	}

	/// <summary>
	/// The parameters it was spawned with; they stay readable after the despawn.
	/// </summary>
	public PoolObjectSpawnInterface parameters
	{
		get
		{
			return _parameters;
		}
	}

	public bool isValid
	{
		get
		{
			return poolObject != null && poolObject.spawned && poolObject.spawnId == spawnId;
		}
	}

	public GameObject gameObject
	{
		get
		{
			return isValid ? poolObject.gameObject : null;
		}
	}

	public Transform transform
	{
		get
		{
			return isValid ? poolObject.transform : null;
		}
	}

	/// <summary>
	/// The spawned pool object as a T, else the T on its game object; null when not valid.
	/// </summary>
	public T GetPoolObject<T>() where T : PoolObject
	{
		if (!isValid)
		{
			return null;
		}
		T t = poolObject as T;
		return t != null ? t : poolObject.GetComponent<T>();
	}

	public void Despawn(bool transition = true)
	{
		if (isValid)
		{
			poolObject.Despawn(transition);
		}
	}

	/// <summary>
	/// Destroys the object instead of keeping it for reuse (after OnDespawn, if it is spawned). Nothing happens if
	/// the pool has handed the object to another spawn since.
	/// </summary>
	public void Kill()
	{
		if (poolObject != null && poolObject.spawnId == spawnId)
		{
			Pool.instance.Kill(poolObject);
		}
	}

	/// <summary>
	/// Spawns again with the same parameters: the same object if the pool still holds it unused, else a new copy.
	/// This handle is updated to the new spawn and returned; a valid handle is returned as it is.
	/// </summary>
	public PoolRef Respawn()
	{
		if (_parameters == null || isValid)
		{
			return this;
		}
		PoolObject reuse = Pool.instance.IsDespawned(poolObject, spawnId) ? poolObject : null;
		this = Pool.instance.Spawn(poolObject.GetType(), _parameters, true, reuse);
		return this;
	}
}
