/*
 * Holds the data for one chat-moderation username row and builds that row on demand. SpawnPrefab
 * spawns the prefab named by prefabName. PopulatePrefab then copies the username and the selection
 * callback onto the row component, which uses them in its own spawn. The entries class sorts rows
 * by display name when saved, and the wrapper carries that collection for JSON storage.
 */
using System;

//j json stores the username and callback as JsonDataFields
//j this entry recreates it on instantiation

[Serializable]
public class ElementChatModerationUserListEntry : JsonToMonoEntry
{
    public string username;
    public Action<string> selectedCallback;

    public const string prefabName = "ElementChatModerationUserList";

    #region Json interface

    public override string GetPrefabName()
    {
        return prefabName;
    }

    public override PoolRef SpawnPrefab()
    {
        return SpawnPrefab(GetPrefabName());
    }

    /// <summary>
    /// The component is looked up by type on the spawned object, so the prefab named by prefabName
    /// must carry an ElementChatModerationUserList.
    /// </summary>
    public override void PopulatePrefab(UnityEngine.GameObject go)
    {
        ElementChatModerationUserList target = (ElementChatModerationUserList)go.GetComponent(typeof(ElementChatModerationUserList));
        target.username = username;
        // The callback is a delegate reference, so every row spawned from this entry reports to
        // the same listener.
        target.selectedCallback = selectedCallback;
    }

    #endregion
}

[Serializable]
[JsonDataWrapper]
public class ElementChatModerationUserListEntries
{
    public ElementChatModerationUserListEntry[] entries;

    /// <summary>
    /// The sort happens in place on save, so stored entries end up in display-name order.
    /// </summary>
    public void OnSave()
    {
        if (entries != null)
        {
            Array.Sort(entries, (ElementChatModerationUserListEntry a, ElementChatModerationUserListEntry b) =>
            {
                return string.Compare(a.displayName, b.displayName);
            }
            );
        }
    }
}

[Serializable]
public class ElementChatModerationUserListEntriesWrapper : JsonWrapper
{
    public ElementChatModerationUserListEntries data;
}
