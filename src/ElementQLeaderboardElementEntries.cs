/*
 * Holds the serialized ElementQLeaderboardElementEntry list; OnSave sorts it by displayName and
 * leaves a null array untouched.
 */
using System;

[Serializable, JsonDataWrapper]
public class ElementQLeaderboardElementEntries
{
    public ElementQLeaderboardElementEntry[] entries;

    public void OnSave()
    {
        if (this.entries != null)
        {
            Array.Sort<ElementQLeaderboardElementEntry>(this.entries, (Comparison<ElementQLeaderboardElementEntry>)((a, b) => string.Compare(a.displayName, b.displayName)));
        }
    }
}
