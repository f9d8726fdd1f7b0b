/*
 * Base for pooled debug menus. When spawned it fills an MUIList through the virtual InitList,
 * which by default adds one text block of build, server, language and quality settings plus two
 * buttons. Subclasses override InitList and call AddInfoEntry or AddButtonEntry to add rows; each
 * spawns a pooled element and appends it to the list, so list must be assigned before spawning.
 */
using UnityEngine;
using RedBlueGames;

[AddComponentMenu("")]
public abstract class DebugMenuBase : PoolObject {
	const string commonDefaultDebugMenuInfoElement = "DebugMenuInfoElement";
	public MUIList list;

	#region Public functions
	public void AddInfoEntry(string info) {
		// A non-empty GlobalOptions setting wins; a null or empty one falls back to the common
		// prefab name.
		string prefabName = GlobalOptions.instance.defaultDebugMenuInfoElement;
		if(string.IsNullOrEmpty(prefabName)) {
			prefabName = commonDefaultDebugMenuInfoElement;
		}

		var infoMenu = new DebugMenuInfoElementEntry();
		infoMenu.textString = info;
		var prefab = infoMenu.SpawnPrefab(prefabName);

		list.AddListElement(prefab);
	}

	public void AddButtonEntry(string buttonName, MUICallback buttonCallback) {
		var prefab = DebugMenuOneButtonElement.Spawn(buttonName, buttonCallback);
		list.AddListElement(prefab);
	}

	public override void OnSpawn() {
		InitList();
	}
	#endregion
	#region Implementation
	#region Virtual functions
	public virtual void InitList() {
		string VersionInfo = GeneratedBuildData.build.displayName + " " + GeneratedBuildData.build.bundleVersion;
		
		VersionInfo += " " + GeneratedBuildData.build.AndroidBundleVersionCode;
		
		string behaviourInfo = VersionInfo;
		behaviourInfo += "\nBuild Mode " + GeneratedBuildData.instance.type.ToString();
		behaviourInfo += "\nPlayerIO Build Mode " + GeneratedBuildData.instance.playerIOType.ToString();
		behaviourInfo += "\nUse Development Server " + GlobalDebugOptions.instance.DEBUG_USE_DEVELOPMENT_SERVER;
		behaviourInfo += "\nSource Version "+GeneratedBuildData.instance.sourceVersion.ToString();
		behaviourInfo += "\nBuild Version " + BuildVersion.version;
		behaviourInfo += "\nLanguage: " + Application.systemLanguage;
		behaviourInfo += "\nQuality Level: " + QualitySettings.GetQualityLevel();

		AddInfoEntry(behaviourInfo);
		AddButtonEntry("Disable Debug Menu", DisableDebugMenuCallback);
		AddButtonEntry("Disable MUI Camera", DisableMUICameraCallback);
	}

	/// <summary>
	/// Deactivates the first DebugMenuButton found by a scene search, which also hides anything
	/// parented under it, such as the menu that button spawns.
	/// </summary>
	void DisableDebugMenuCallback() {
		var menu = (DebugMenuButton) Util.FindExpensivelyObjectOfType(typeof(DebugMenuButton));
		menu.gameObject.SetActive(false);
	}

	void DisableMUICameraCallback() {
		MUISystem.instance.camera.enabled = false;
	}
	#endregion
	#endregion
}
