/*
 * Asset holding game-wide settings: server game IDs per stage, remote folders for store and
 * version data, the startup UI state, chat colors, an anonymous account, default dialog, preloader
 * and debug menu prefabs, and a network retry count.
 */
using UnityEngine;

public class GlobalCommonOptions : ScriptableObject
{
    public string playerIOGameID_Dev;
    public string playerIOGameID_QA;
    public string playerIOGameID_Live;
    /// <summary>
    /// RequireType limits each reference to entries or assets of the named type.
    /// </summary>
    [RequireType(typeof(JsonListInitializerDataWrapper))]
    public RemoteSyncFolderRef storeListFolderRef;
    [RequireType(typeof(RemoteVersionEntriesWrapper))]
    public RemoteSyncFolderRef remoteVersionFolderRef;
    [RequireType(typeof(UIStateEntry))]
    public ManagedEntryRef startupUIState;
    public MUIColor color_chatMine;
    public MUIColor color_chatTheirs;
    public MUIColor color_chatSystem;
    public string anonymousAccountName;
    public string anonymousAccountPassword;

	[RequireType(typeof(GameObject))] public AssetManagerRef defaultStatusDialog = "";
	[RequireType(typeof(GameObject))] public AssetManagerRef defaultOneButtonDialog = "";
	[RequireType(typeof(GameObject))] public AssetManagerRef defaultTwoButtonDialog = "";

    /// <summary>
    /// Defaults to three attempts unless changed on the asset.
    /// </summary>
    public int networkRetryAttempts = 3;
    
    [RequireType(typeof(GameObject))] public AssetManagerRef preloaderPrefabRef = "";

	[RequireType(typeof(GameObject))] public AssetManagerRef defaultDebugMenu = "";
	[RequireType(typeof(GameObject))] public AssetManagerRef defaultDebugMenuInfoElement = "";
    [RequireType(typeof(GameObject))] public AssetManagerRef defaultDebugMenuOneButtonElement = "";
}
