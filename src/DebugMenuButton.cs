/*
 * Pooled toggle button that spawns, hides and reshows a single debug menu parented under itself,
 * using the prefab named in GlobalOptions or "DebugMenu" when that setting is empty.
 */
using UnityEngine;

[AddComponentMenu("")]
public class DebugMenuButton : PoolObject {
    private const string debugMenuPrefabName = "DebugMenu";
	public MUIButtonBase button;
	private PoolRef debugMenu;
	public MUIText DebugText;

	public static DebugMenuButton instance {
		get {
			return Singleton<DebugMenuButton>.instance;
		}
	}

	public override void OnSpawn()
	{
		button.clickCallback += ToggleMenuCallback;
		DebugText.SetUnlocalizedText("Debug Menu", false);

	}

    private string GetPrefabName()
    {
        string prefabName = GlobalOptions.instance.defaultDebugMenu;
        if(string.IsNullOrEmpty(prefabName))
        {
            prefabName = debugMenuPrefabName;
        }
		return prefabName;
    }

	/// <summary>
	/// The first click spawns the menu; after a despawn its game object reads null, so the next
	/// click respawns the same reference instead of spawning a new one.
	/// </summary>
	void ToggleMenuCallback () {
		if(debugMenu.parameters == null) {
			debugMenu = PoolObject.Spawn(GetPrefabName(), Vector3.zero, Quaternion.identity, transform);
		}
		else if(debugMenu.gameObject == null) {
			debugMenu.Respawn();
		}
		else {
			debugMenu.Despawn();
		}
	}
}
