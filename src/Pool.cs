using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The copies of pooled assets. Spawn takes a despawned copy of the asset if there is one, else instantiates
/// the GameObject that AssetManager has under the asset name (the copy is named after the asset); it places the
/// copy, lets the spawn's data entry fill it, activates it and runs OnSpawn. Despawn runs OnDespawn, deactivates
/// the copy, keeps it for the next spawn of that name and calls its DespawnCallback; with a transition (the
/// default) of a copy that has one (a transitionIn: the dialogs; a transitionOut, which it plays) this finishing
/// part waits for the next frame, and for the transition to end; a copy without one (most screens) finishes at
/// once. Each spawn of a copy has a new number, so that a PoolRef to an earlier spawn of it is no longer valid.
/// </summary>
public class Pool
{
	static Pool _instance;

	// despawned copies by asset name
	Dictionary<string, List<PoolObject>> despawned = new Dictionary<string, List<PoolObject>>();
	// every copy made and not killed
	List<PoolObject> copies = new List<PoolObject>();

	public static Pool instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new Pool();
			}
			return _instance;
		}
	}

	public PoolRef Spawn<T>(PoolObjectSpawnInterface spawnParams) where T : PoolObject
	{
		return Spawn<T>(spawnParams, true);
	}

	/// <summary>
	/// Spawns the asset spawnParams.assetName, or when that is empty the prefab of the spawn's data entry, whose
	/// prefab carries a T. With a transition the copy plays its transitionIn. A missing asset, or one without a T,
	/// gives an invalid PoolRef, with an error logged.
	/// </summary>
	public PoolRef Spawn<T>(PoolObjectSpawnInterface spawnParams, bool transition) where T : PoolObject
	{
		return Spawn(typeof(T), spawnParams, transition, null);
	}

	/// <summary>
	/// Kills every copy, spawned or not.
	/// </summary>
	public void Destroy()
	{
		foreach (PoolObject po in copies.ToArray())
		{
			Kill(po);
		}
		copies.Clear();
		despawned.Clear();
	}

	/// <summary>
	/// Destroys the despawned copies, so that later spawns copy the assets as AssetManager has them now (after
	/// AssetManager.LoadAssetFolder has loaded another skin). Spawned copies stay as they are.
	/// </summary>
	public void RefreshAssets()
	{
		foreach (List<PoolObject> list in despawned.Values)
		{
			foreach (PoolObject po in list)
			{
				copies.Remove(po);
				if (po != null)
				{
					Object.Destroy(po.gameObject);
				}
			}
		}
		despawned.Clear();
	}

	// --- spawning

	internal PoolRef Spawn(Type type, PoolObjectSpawnInterface spawnParams, bool transition, PoolObject reuse)
	{
		JsonSpawnInterface jsonParams = spawnParams as JsonSpawnInterface;
		JsonToMonoEntry entry = jsonParams != null ? jsonParams.data : null;
		string assetName = spawnParams.assetName != null ? spawnParams.assetName.name : null;
		if (string.IsNullOrEmpty(assetName) && entry != null)
		{
			assetName = entry.GetPrefabName();
		}

		PoolObject po = reuse;
		if (po != null)
		{
			despawned[po.poolName].Remove(po);
		}
		else
		{
			po = TakeDespawned(assetName, type);
		}
		if (po == null)
		{
			po = MakeCopy(assetName, type);
			if (po == null)
			{
				return new PoolRef();
			}
		}

		Transform t = po.transform;
		t.parent = spawnParams.parent;
		t.position = spawnParams.pos;
		// new Quaternion() (all zeros), which some callers pass for no rotation, is taken as the identity
		Quaternion rotation = spawnParams.quat;
		if (rotation.x == 0f && rotation.y == 0f && rotation.z == 0f && rotation.w == 0f)
		{
			rotation = Quaternion.identity;
		}
		t.rotation = rotation;

		po.spawnId++;
		po.spawned = true;
		po.despawning = false;
		po.spawnTime = Time.time;
		po.data = spawnParams;
		PoolRef poolRef = new PoolRef(po, spawnParams);

		if (entry != null)
		{
			entry.PopulatePrefab(po.gameObject);
		}
		po.gameObject.SetActive(true);
		po.OnSpawn();
		if (transition && po.transitionIn != null && po.animation != null)
		{
			po.animation.Play(po.transitionIn.name);
		}
		return poolRef;
	}

	PoolObject TakeDespawned(string assetName, Type type)
	{
		List<PoolObject> list;
		if (assetName == null || !despawned.TryGetValue(assetName, out list))
		{
			return null;
		}
		for (int i = list.Count - 1; i >= 0; i--)
		{
			PoolObject po = list[i];
			// a copy can be destroyed with its parent or its scene while it waits
			if (po == null)
			{
				list.RemoveAt(i);
			}
			else if (type.IsInstanceOfType(po))
			{
				list.RemoveAt(i);
				return po;
			}
		}
		return null;
	}

	PoolObject MakeCopy(string assetName, Type type)
	{
		if (string.IsNullOrEmpty(assetName))
		{
			GeneratedPlugin.DebugLogError("Pool: spawn of " + type + " without an asset name");
			return null;
		}
		GameObject asset = AssetManager.GetAsset<GameObject>(assetName);
		if (asset == null)
		{
			return null;
		}
		GameObject go = (GameObject)Object.Instantiate(asset);
		go.name = assetName;
		PoolObject po = go.GetComponent(type) as PoolObject;
		if (po == null)
		{
			GeneratedPlugin.DebugLogError("Pool: asset " + assetName + " has no " + type);
			Object.Destroy(go);
			return null;
		}
		po.poolName = assetName;
		copies.RemoveAll(IsGone);
		copies.Add(po);
		return po;
	}

	static bool IsGone(PoolObject po)
	{
		return po == null;
	}

	// --- despawning

	internal void Despawn(PoolObject po, bool transition)
	{
		if (!po.spawned)
		{
			return;
		}
		po.spawned = false;
		po.OnDespawn();
		if (transition && (po.transitionIn != null || po.transitionOut != null) && po.gameObject.activeInHierarchy)
		{
			if (po.transitionOut != null && po.animation != null)
			{
				po.animation.Play(po.transitionOut.name);
			}
			po.despawning = true;
			po.StartCoroutine(po.FinishDespawnAfterTransition());
			return;
		}
		FinishDespawn(po);
	}

	internal void FinishDespawn(PoolObject po)
	{
		po.despawning = false;
		po.gameObject.SetActive(false);
		List<PoolObject> list;
		if (!despawned.TryGetValue(po.poolName, out list))
		{
			list = new List<PoolObject>();
			despawned[po.poolName] = list;
		}
		list.Add(po);

		Action callback = po.DespawnCallback;
		po.DespawnCallback = null;
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// True if the object waits in the pool, unused since the spawn of that number.
	/// </summary>
	internal bool IsDespawned(PoolObject po, int spawnId)
	{
		List<PoolObject> list;
		return po != null && po.spawnId == spawnId && po.poolName != null
			&& despawned.TryGetValue(po.poolName, out list) && list.Contains(po);
	}

	internal void Kill(PoolObject po)
	{
		copies.Remove(po);
		List<PoolObject> list;
		if (po.poolName != null && despawned.TryGetValue(po.poolName, out list))
		{
			list.Remove(po);
		}
		if (po == null)
		{
			return;
		}
		if (po.spawned)
		{
			po.spawned = false;
			po.OnDespawn();
		}
		po.despawning = false;
		po.DespawnCallback = null;
		po.gameObject.SetActive(false);
		Object.Destroy(po.gameObject);
	}
}
