using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A component that the Pool spawns by asset name and takes back on despawn. The prefab of every pooled asset
/// carries one (a screen, a dialog, a list element, a sound ...).
/// </summary>
public class PoolObject : MonoBehaviour
{
	/// <summary>
	/// The object that holds this one's content, when it is not this object itself: list elements and bounds
	/// are placed relative to it.
	/// </summary>
	public GameObject root;

	/// <summary>
	/// Played by the object's Animation when it spawns with a transition.
	/// </summary>
	public AnimationClip transitionIn;

	/// <summary>
	/// Played by the object's Animation when it despawns with a transition; the despawn finishes once it ends.
	/// </summary>
	public AnimationClip transitionOut;

	/// <summary>
	/// Called once when the next despawn has finished, then cleared.
	/// </summary>
	[NonSerialized]
	public Action DespawnCallback;

	protected PoolObjectSpawnInterface _data;

	// --- the pool's bookkeeping: the asset this is a copy of, the number of its current spawn (a PoolRef is
	// valid only for the spawn it was made for), and its state

	internal string poolName;
	internal int spawnId;
	internal bool spawned;
	internal bool despawning;
	internal float spawnTime;

	/// <summary>
	/// The parameters of the current spawn; subclasses give them their own type.
	/// </summary>
	public PoolObjectSpawnInterface data
	{
		get
		{
			return _data;
		}
		set
		{
			_data = value;
		}
	}

	// --- spawning

	/// <summary>
	/// Spawns the asset of that name at the origin, with no parent. Screens are spawned so, by their type name.
	/// </summary>
	public static PoolRef Spawn(string typeName)
	{
		return Spawn(typeName, Vector3.zero, Quaternion.identity, null);
	}

	public static PoolRef Spawn(AssetManagerRefStruct asset, Vector3 position, Quaternion rotation, Transform parent)
	{
		return Pool.instance.Spawn<PoolObject>(new SpawnParams(asset, position, rotation, parent, null));
	}

	/// <summary>
	/// A spawn without the transition, of a copy to look at (the editor previews of MUIList and MUIPreview).
	/// </summary>
	public static PoolRef Preseed(AssetManagerRefStruct element, Vector3 position, Quaternion rotation)
	{
		return Pool.instance.Spawn<PoolObject>(new SpawnParams(element, position, rotation, null, null), false);
	}

	// --- despawning

	/// <summary>
	/// Runs OnDespawn, then deactivates the object, keeps it for the next spawn of its asset and calls
	/// DespawnCallback. With a transition, if the object has a transitionIn or a transitionOut (which it plays),
	/// that second part waits for the next frame, and for the transition to end if it is still playing; otherwise
	/// it is done at once (a screen that changes to the next one finds it spawned). Does nothing if the object is
	/// not spawned.
	/// </summary>
	public void Despawn(bool transition = true)
	{
		Pool.instance.Despawn(this, transition);
	}

	internal bool TransitionPlaying()
	{
		return (transitionIn != null || transitionOut != null) && animation != null && animation.isPlaying;
	}

	// --- hooks

	/// <summary>
	/// After the object is placed, filled from its data entry and activated.
	/// </summary>
	public virtual void OnSpawn()
	{
	}

	/// <summary>
	/// Before the object is deactivated, or destroyed by a kill.
	/// </summary>
	public virtual void OnDespawn()
	{
	}

	/// <summary>
	/// Every frame while the object is spawned and active.
	/// </summary>
	public virtual void PoolUpdate()
	{
	}

	void Update()
	{
		if (spawned)
		{
			PoolUpdate();
		}
	}

	internal IEnumerator FinishDespawnAfterTransition()
	{
		do
		{
			yield return null;
		}
		while (TransitionPlaying());
		// not if it has been killed meanwhile
		if (despawning)
		{
			Pool.instance.FinishDespawn(this);
		}
	}

	// ---

	/// <summary>
	/// The parameters of PoolObject.Spawn and JsonToMonoEntry.SpawnPrefab; data is the entry that fills the
	/// spawned object, or null.
	/// </summary>
	public struct SpawnParams : JsonSpawnInterface
	{
		AssetManagerRefStruct _assetName;
		Vector3 _pos;
		Quaternion _quat;
		Transform _parent;
		JsonToMonoEntry _entry;

		public SpawnParams(AssetManagerRefStruct assetName, Vector3 pos, Quaternion quat, Transform parent, JsonToMonoEntry entry)
		{
			_assetName = assetName;
			_pos = pos;
			_quat = quat;
			_parent = parent;
			_entry = entry;
		}

		public AssetManagerRefStruct assetName
		{
			get
			{
				return _assetName;
			}
		}

		public Vector3 pos
		{
			get
			{
				return _pos;
			}
		}

		public Quaternion quat
		{
			get
			{
				return _quat;
			}
		}

		public Transform parent
		{
			get
			{
				return _parent;
			}
		}

		public JsonToMonoEntry data
		{
			get
			{
				return _entry;
			}
		}
	}
}
