/*
 * Serializable records for automated builds. Each AutoBuildSetting names a Unity version, arrays
 * of Xcode, TestFlight and FTP settings, and a reference to a BuildSetting entry.
 * AutoBuildDataSettings holds the entries as JSON-wrapped data.
 */
using System;


[Serializable]
public class AutoBuildSetting : ManagedEntry {
    public UnityVersion unityVersion;
    public XcodeDataSettings[] xcode;

    public TestFlightDataSettings[] testFlight;
    public FTPDataSettings[] ftp;
    /// <summary>
    /// RequireType limits this reference to BuildSetting entries.
    /// </summary>
    [RequireType(typeof(BuildSetting))]
    public ManagedEntryRef buildSettings = ManagedEntryRef.nullRef;
}

[Serializable,
JsonDataWrapper]
public class AutoBuildDataSettings {
    public AutoBuildSetting[] entries;
}

[Serializable]
public class TestFlightDataSettings {
    public string apiToken;
    public string teamToken;
    public string distribute;
    public string file; 
}

[Serializable]
public class XcodeDataSettings {
    public string codeSign;
    public string provision;
    public string bundleId;
    public string file;
}

[Serializable]
public class FTPDataSettings {
    public string domain;
    public string directory;
    public string[] files;
    public string usernameEnvVar;
    public string passwordEnvVar;
}
