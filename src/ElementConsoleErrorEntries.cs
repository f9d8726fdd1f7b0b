/*
 * Describes one console error row and applies its data to the spawned ElementConsoleError. The
 * plain title, description, index and callback are copied straight across. The two text fields are
 * set from optional localized-string references, and each falls back to blank when its reference
 * id is not positive. SpawnPrefab and StubPrefab resolve the prefab by the constant name. The
 * entries class sorts by display name on save, and the wrapper carries it for JSON storage.
 */
using System;

[Serializable]
public class ElementConsoleErrorEntry : JsonToMonoEntry
{
    public string title;
    public string description;
    /// <summary>
    /// The index into the owner's log list; it is handed back to selectedCallback when the row is
    /// clicked.
    /// </summary>
    public int entryIdx;
    public Action<int> selectedCallback;

    public const string prefabName = "ElementConsoleError";

    //j MMER RefType for title and description
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef titleText = 0;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef descText = 0;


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
    /// The prefab named by prefabName must carry an ElementConsoleError, or the lookup yields no
    /// target to fill.
    /// </summary>
    public override void PopulatePrefab(UnityEngine.GameObject go)
    {
        ElementConsoleError target = (ElementConsoleError)go.GetComponent(typeof(ElementConsoleError));
        target.title = title;
        target.description = description;
        target.entryIdx = entryIdx;
        target.selectedCallback = selectedCallback;

        // With titleText at its default 0, the title field is set to blank here; a positive id
        // sets the localized text.
        if (target.titleText != null)
        {
            if (titleText.id > 0)
            {
                target.titleText.SetText(titleText);
            }
            else
            {
                target.titleText.SetUnlocalizedText(string.Empty);
            }
        }

        // The same rule as the title: the localized text for a positive id, blank text otherwise,
        // and nothing when the prefab has no description field.
        if (target.descText != null)
        {
            if (descText.id > 0)
            {
                target.descText.SetText(descText);
            }
            else
            {
                target.descText.SetUnlocalizedText(string.Empty);
            }
        }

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
public class ElementConsoleErrorEntries
{
    public ElementConsoleErrorEntry[] entries;

    /// <summary>
    /// Sorts in place by display name, so saved data keeps a stable order by name.
    /// </summary>
    public void OnSave()
    {
        if (entries != null)
        {
            Array.Sort(entries, (ElementConsoleErrorEntry a, ElementConsoleErrorEntry b) =>
            {
                return string.Compare(a.displayName, b.displayName);
            }
            );
        }
    }
}

[Serializable]
public class ElementConsoleErrorEntriesWrapper : JsonWrapper
{
    public ElementConsoleErrorEntries data;
}
