/*
 * Base component for pooled dialogs, plus the struct that carries their spawn arguments. Spawn
 * wraps both button callbacks through DialogManager.CreateDialogCallback, so each button it wires
 * closes the active dialog before running the caller's callback. It then spawns from the pool with
 * the entry data. When JSON spawning finishes, the sealed OnJsonSpawn places the dialog at dialog
 * depth, attaches the callbacks and calls the OnDialogSpawn hook; the sealed OnDespawn detaches
 * them and calls OnDialogDespawn.
 */
using UnityEngine;
using JsonFx.Json;

[AddComponentMenu("")]
public abstract class DialogElement : PoolJson {
	public Depth depth = new Depth(Depth.DepthEnum.Dialog);

	public new DialogSpawnInterface data {
		get {
			return (DialogSpawnInterface) _data;
		}
		set {
			_data = value;
		}
	}
    
    public static PoolRef Spawn(AssetManagerRefStruct assetReference, JsonToMonoEntry data = null, MUICallback callback1 = null, MUICallback callback2 = null, params object[] extraParams) {
        // Position, rotation and parent are fixed here, and null callbacks still yield non-null
        // wrappers.
        var params2 = new DialogSpawnParams (assetReference, Vector3.zero, Quaternion.identity, null, data, DialogManager.CreateDialogCallback(callback1), DialogManager.CreateDialogCallback(callback2), extraParams);
        var poolRef = Pool.instance.Spawn<DialogElement>(params2);
        return poolRef;
    }

    public MUIButtonBase Button1;
   	public MUIButtonBase Button2;

	// Using Variant of OnSpawn
	public virtual void OnDialogSpawn() {
	}

	// This means that custom functionality gets run after OnSpawn.
	public sealed override void OnJsonSpawn() {
		// Set depth.
		Vector3 pos = transform.position; 
		// Only z changes, taking the float value of depth; x and y stay as spawned.
		pos.z = (float)depth;
		transform.position = pos;

		// Setup Generic Callbacks
		if(Button1 != null && data.callback1 != null) {
			// This delegate is the same instance later removed in OnDespawn, since both read it
			// from data.
			Button1.clickCallback += data.callback1;
		}
		if(Button2 != null && data.callback2 != null) {
			Button2.clickCallback += data.callback2;
		}

		OnDialogSpawn();
	}

	// Using Variant of OnDespawn
	public virtual void OnDialogDespawn() {
	}


	// Sealed to stop the implementations forgetting the base.OnDespawn.
	public sealed override void OnDespawn () {
		// remove callback before completely despawning to avoid the callback possibly being cached back into the pool.
		if(data.callback1 != null && Button1 != null) {
			Button1.clickCallback -= data.callback1;
		}
		if(data.callback2 != null && Button2 != null) {
			Button2.clickCallback -= data.callback2;
		}

		OnDialogDespawn();
	}
}

/// <summary>
/// Value bundle whose properties return the constructor arguments unchanged, so one value satisfies
/// the pool, JSON and dialog spawn interfaces.
/// </summary>
public struct DialogSpawnParams : PoolObjectSpawnInterface, JsonSpawnInterface, DialogSpawnInterface {
	AssetManagerRefStruct assetReferenceName;
	Vector3 position;
	Quaternion quaternion;
	Transform transform;

	JsonToMonoEntry dataEntry;
	MUICallback call1;
	MUICallback call2;
	object[] extraParams;

	public DialogSpawnParams(AssetManagerRefStruct assetReferenceName, Vector3 position, Quaternion quaternion, Transform transform, JsonToMonoEntry dataEntry, MUICallback callback1, MUICallback callback2, object[] extraParameters) {
		this.assetReferenceName = assetReferenceName;
		this.position = position;
		this.quaternion = quaternion;
		this.transform = transform;

		this.dataEntry = dataEntry;
		this.call1 = callback1;
		this.call2 = callback2;
		this.extraParams = extraParameters;
	}

	#region PoolObjectSpawnInterface implementation
	public AssetManagerRefStruct assetName {
		get {
			return assetReferenceName;
		}
	}

	public UnityEngine.Vector3 pos {
		get {
			return position;
		}
	}

	public UnityEngine.Quaternion quat {
		get {
			return quaternion;
		}
	}

	public UnityEngine.Transform parent {
		get {
			return transform;
		}
	}
	#endregion

	#region DialogSpawnInterface
	public JsonToMonoEntry data {
		get {
			return dataEntry;
		}
	}
	public MUICallback callback1 {
		get {
			return call1;
		}
	}
	public MUICallback callback2 {
		get {
			return call2;
		}
	}

	public object[] extraParameters {
		get {
			return extraParams;
		}
	}
	#endregion
}
