/*
 * Holds the data for one more-games row and copies it onto a spawned ElementMoreGames. It carries
 * the localized title and description references, the per-platform URLs, a fallback URL and an
 * icon asset reference. SpawnPrefab and StubPrefab resolve the prefab by the constant name. The
 * entries class sorts by display name on save, and the wrapper carries it for JSON storage.
 */
using System;

[Serializable]
public class ElementMoreGamesEntry : JsonToMonoEntry
{
    [RequireType(typeof(LocalizedStringEntry))][DefaultNameField]
    public ManagedEntryRef                  title = 0;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef                  description = 0;
    public BuildPlatformUrl[]               platformUrls;
    public string                           fallbackUrl;
    [RequireType(typeof(MUITextureAsset))]
    public AssetManagerRef                  icon = string.Empty;

    public const string                     prefabName = "ElementMoreGames";

    #region Json interface

    public override string GetPrefabName()
    {
        return prefabName;
    }

    public override PoolRef SpawnPrefab()
    {
        return SpawnPrefab(GetPrefabName());
    }

    public override PoolRef StubPrefab()
    {
        return StubPrefab(GetPrefabName());
    }

    /// <summary>
    /// The fields are copied before the row's own spawn code reads them to set the text, the icon
    /// and the click target.
    /// </summary>
    public override void PopulatePrefab(UnityEngine.GameObject go)
    {
        ElementMoreGames target = (ElementMoreGames)go.GetComponent(typeof(ElementMoreGames));
        target.title = title;
        target.description = description;
        // The array reference is shared, not cloned, so every row from this entry reads the same
        // platform list.
        target.platformUrls = platformUrls;
        target.fallbackUrl = fallbackUrl;
        target.icon = icon;
    }
    #endregion

    #region Generated

#pragma warning disable 0219

    public const int GeneratedHashCode = -881549935;

#pragma warning restore 0219

    #endregion
}

[Serializable]
[JsonDataWrapper]
public class ElementMoreGamesEntries
{
    public ElementMoreGamesEntry[] entries;

    /// <summary>
    /// Sorts in place by display name before saving.
    /// </summary>
    public void OnSave()
    {
        if (entries != null)
        {
            Array.Sort(entries, (ElementMoreGamesEntry a, ElementMoreGamesEntry b) =>
            {
                return string.Compare(a.displayName, b.displayName);
            }
            );
        }
    }
}

[Serializable]
public class ElementMoreGamesEntriesWrapper : JsonWrapper
{
    public ElementMoreGamesEntries data;
}
