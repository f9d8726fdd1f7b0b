/*
 * Describes a console description row and applies its data to the spawned prefab. SpawnPrefab and
 * StubPrefab both resolve the prefab by the constant name. PopulatePrefab copies the raw
 * description and sets the row's text from a managed localized-string reference, or blank when
 * none is set. A sibling collection sorts entries by display name on save, and a wrapper carries
 * it for JSON storage.
 */
using System;

[Serializable]
public class ElementConsoleDescriptionEntry : JsonToMonoEntry
{
    public string description;

    public const string prefabName = "ElementConsoleDescription";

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

    public override void PopulatePrefab(UnityEngine.GameObject go)
    {
        ElementConsoleDescription target = (ElementConsoleDescription)go.GetComponent(typeof(ElementConsoleDescription));
        target.description = description;

        // Text is only touched when the prefab actually has a text field assigned.
        if (target.descText != null)
        {
            // An id above zero means a localized string is referenced; at zero, the default, the
            // field is set to an empty unlocalized string instead.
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

    //j MMER RefType for descText
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef descText = 0;

    #region Generated

#pragma warning disable 0219

    public const int GeneratedHashCode = -881549935;

#pragma warning restore 0219

    #endregion
}

[Serializable]
[JsonDataWrapper]
public class ElementConsoleDescriptionEntries
{
    public ElementConsoleDescriptionEntry[] entries;

    /// <summary>
    /// Sorts in place by display name before saving, so the stored order follows display names.
    /// </summary>
    public void OnSave()
    {
        if (entries != null)
        {
            Array.Sort(entries, (ElementConsoleDescriptionEntry a, ElementConsoleDescriptionEntry b) =>
            {
                return string.Compare(a.displayName, b.displayName);
            }
            );
        }
    }
}

[Serializable]
public class ElementConsoleDescriptionEntriesWrapper : JsonWrapper
{
    public ElementConsoleDescriptionEntries data;
}
