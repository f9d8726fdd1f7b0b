/*
 * Pooled debug-menu row with one labelled button. Spawn picks the prefab name, either from
 * GlobalOptions or the common default, and packs it with the label and callback into a
 * DebugMenuOneButtonSpawnParams; the pool hands that struct back as data when OnSpawn runs.
 * OnDespawn clears the button's callbacks so a reused instance starts with none.
 */
using RedBlueGames;
using JsonFx.Json;

public class DebugMenuOneButtonElement : PoolObject {
	const string commonDebugMenuOneButtonElement = "DebugMenuOneButtonElement";

	public MUIText text;
	public MUIButton button;

	public static PoolRef Spawn(string buttonName, MUICallback callback) {
		string prefab = GlobalOptions.instance.defaultDebugMenuOneButtonElement;
		if(string.IsNullOrEmpty(prefab)) {
			prefab = commonDebugMenuOneButtonElement;
		}

		var data = new DebugMenuOneButtonSpawnParams(prefab, buttonName, callback);
		return Pool.instance.Spawn<DebugMenuOneButtonElement>(data);
	}

	public new DebugMenuOneButtonSpawnInterface data {
		get {
			// Throws InvalidCastException if the stored spawn data is of another type; Spawn in
			// this class supplies the matching struct.
			return (DebugMenuOneButtonSpawnInterface)_data;
		}
		set {
			_data = value;
		}
	}

	public override void OnSpawn()
	{
		if(text != null && data.buttonName != null) {
			text.SetUnlocalizedText(data.buttonName, false);
		}
		if(button != null && data.callback != null) {
			button.clickCallback += data.callback;
		}
	}

	public override void OnDespawn()
	{
		// Assigning null drops every handler on the button, not only the one added in OnSpawn.
		button.clickCallback = null;
		base.OnDespawn();
	}
}

public struct DebugMenuOneButtonSpawnParams : PoolObjectSpawnInterface, DebugMenuOneButtonSpawnInterface {
	string _assetName;
	string _buttonName;
	MUICallback _callback;

	public DebugMenuOneButtonSpawnParams(string assName, string buttonName, MUICallback callback) {
		_assetName = assName;
		_buttonName = buttonName;
		_callback = callback;
	}

	#region PoolObjectSpawnInterface implementation
	public AssetManagerRefStruct assetName {
		get {
			return _assetName;
		}
	}

	/// <summary>
	/// Rows always spawn at the origin with identity rotation and no parent.
	/// </summary>
	public UnityEngine.Vector3 pos {
		get {
			return UnityEngine.Vector3.zero;
		}
	}

	public UnityEngine.Quaternion quat {
		get {
			return UnityEngine.Quaternion.identity;
		}
	}

	public UnityEngine.Transform parent {
		get {
			return null;
		}
	}
	#endregion

	#region DebugMenuOneButtonSpawnInterface implementation
	public string buttonName {
		get {
			return _buttonName;
		}
	}

	public MUICallback callback {
		get {
			return _callback;
		}
	}
	#endregion
}
