/*
 * Defines the table of app icon sizes this folder referencer provides. Each IconOption pairs an
 * icon type with a pixel width and height, a name suffix and the platform it is built for.
 */
using UnityEngine;

/// <summary>
/// Plain data record describing one icon slot.
/// </summary>
public class IconOption
{
    public int width;
    public int height;
    public IconType type;
    public string nameSuffix;
    public BuildPlatform platform;

    /// <summary>
    /// The constructor takes type first, unlike the field order, and stores each argument as given.
    /// </summary>
    public IconOption(
        IconType type,
        int width,
        int height,
        string nameSuffix,
        BuildPlatform platform)
    {
        this.width = width;
        this.height = height;
        this.type = type;
        this.nameSuffix = nameSuffix;
        this.platform = platform;
    }
}

/// <summary>
/// Carries iconOptions as its fixed default table of icon slots.
/// </summary>
public class IconFolder : FolderReferencer
{
    /// <summary>
    /// Holds 23 rows: seven each for Windows and OSX standalone, from 1024 down to 16, plus four
    /// for iPhone and five for Android. Every row is square, and its suffix is the width written as
    /// text, e.g. 144 gives "144". The 144 and 72 icon types are shared between the iPhone and
    /// Android rows.
    /// </summary>
    public IconOption[] iconOptions =
    {
        //WINDOWS STANDALONE
        new IconOption(IconType.Standalone1024, 1024, 1024, "1024", BuildPlatform.StandaloneWindows),
        new IconOption(IconType.Standalone512, 512, 512, "512", BuildPlatform.StandaloneWindows),
        new IconOption(IconType.Standalone256, 256, 256, "256", BuildPlatform.StandaloneWindows),
        new IconOption(IconType.Standalone128, 128, 128, "128", BuildPlatform.StandaloneWindows),
        new IconOption(IconType.Standalone48, 48, 48, "48", BuildPlatform.StandaloneWindows),
        new IconOption(IconType.Standalone32, 32, 32, "32", BuildPlatform.StandaloneWindows),
        new IconOption(IconType.Standalone16, 16, 16, "16", BuildPlatform.StandaloneWindows),

        //OSX STANDALONE
        new IconOption(IconType.Standalone1024, 1024, 1024, "1024", BuildPlatform.StandaloneOSXIntel),
        new IconOption(IconType.Standalone512, 512, 512, "512", BuildPlatform.StandaloneOSXIntel),
        new IconOption(IconType.Standalone256, 256, 256, "256", BuildPlatform.StandaloneOSXIntel),
        new IconOption(IconType.Standalone128, 128, 128, "128", BuildPlatform.StandaloneOSXIntel),
        new IconOption(IconType.Standalone48, 48, 48, "48", BuildPlatform.StandaloneOSXIntel),
        new IconOption(IconType.Standalone32, 32, 32, "32", BuildPlatform.StandaloneOSXIntel),
        new IconOption(IconType.Standalone16, 16, 16, "16", BuildPlatform.StandaloneOSXIntel),

        //IPHONE
        new IconOption(IconType.Android_iOS_144, 144, 144, "144", BuildPlatform.iPhone),
        new IconOption(IconType.iOS114, 114, 114, "114", BuildPlatform.iPhone),
        new IconOption(IconType.Android_iOS_72, 72, 72, "72", BuildPlatform.iPhone),
        new IconOption(IconType.iOS57, 57, 57, "57", BuildPlatform.iPhone),
        
        //ANDROID
        new IconOption(IconType.Android_iOS_144, 144, 144, "144", BuildPlatform.Android),
        new IconOption(IconType.Android96, 96, 96, "96", BuildPlatform.Android),
        new IconOption(IconType.Android_iOS_72, 72, 72, "72", BuildPlatform.Android),
        new IconOption(IconType.Android48, 48, 48, "48", BuildPlatform.Android),
        new IconOption(IconType.Android36, 36, 36, "36", BuildPlatform.Android),
    };
}
