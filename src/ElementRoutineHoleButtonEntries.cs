/*
 * Holds the serialized ElementRoutineHoleButtonEntry list; OnSave sorts it by displayName and
 * skips a null array.
 */
using System;

[Serializable, JsonDataWrapper]
public class ElementRoutineHoleButtonEntries
{
    public ElementRoutineHoleButtonEntry[] entries;

    public void OnSave()
    {
        if (this.entries != null)
        {
            Array.Sort<ElementRoutineHoleButtonEntry>(this.entries, (Comparison<ElementRoutineHoleButtonEntry>)((a, b) => string.Compare(a.displayName, b.displayName)));
        }
    }
}
