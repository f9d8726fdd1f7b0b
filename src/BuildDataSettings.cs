using System;
using UnityEngine;




[Serializable]
public class BuildSetting : ManagedEntry {
    public BuildPlatform platform;
    #region universal
    public string buildName;
    public string bundleIdentifier;

    public string bundleVersion;
    #endregion
    #region Android specific
    /// <summary>
    /// this is for android builds - ignored on all other platforms - the internal build number of your application
    /// </summary>
    public int AndroidBundleVersionCode;

    /// <summary>
    /// this is for android builds - ignored on all other platforms - the public key you're using when validating in app billing - nullable
    /// </summary>
    public string AndroidPublicKey;

    /// <summary>
    /// this is for android builds - ignored on all other platforms - create a eclipse project instead of a gradle exported project for android builds
    /// </summary>
    public bool CreateAndroidEclipseProject;
    #endregion
    #region Other Options
    public string remoteSyncURL;
    /// <summary>
    /// BundleManager builds every bundle URL from this value.
    /// </summary>
    public string remoteBundleURL;
    #endregion
    #region ButtonData
    public string DisplayAppName;
    [RequireType(typeof(Texture2D))]
    public AssetStorageEntryUnlinked SplashScreen;
    public bool splashScreenPreferPortrait;
    [RequireType(typeof(Texture2D))]
    public AssetStorageEntryUnlinked Icon;
    public string WebPlayerTemplateName;
    public string AppleItunesId;
    public string FacebookAppId;
    public string YahooAdSpaceId;
    public string GooglePushSenderId;
    #endregion
}

[Serializable,
JsonDataWrapper]
public class BuildDataSettings {
    public BuildSetting[] entries;
}
