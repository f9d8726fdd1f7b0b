/*
 * Holds the serialized ElementCompetitionHoleButtonEntry list; OnSave sorts it by displayName with
 * string.Compare and skips a null array.
 */
using System;

[Serializable, JsonDataWrapper]
public class ElementCompetitionHoleButtonEntries
{
    public ElementCompetitionHoleButtonEntry[] entries;

    public void OnSave()
    {
        if (this.entries != null)
        {
            Array.Sort<ElementCompetitionHoleButtonEntry>(this.entries, (Comparison<ElementCompetitionHoleButtonEntry>)((a, b) => string.Compare(a.displayName, b.displayName)));
        }
    }

}
