/*
 * Holds the serialized ElementHoleButtonEntry list; OnSave sorts it by displayName and leaves a
 * null array untouched.
 */
using System;

[Serializable, JsonDataWrapper]
public class ElementHoleButtonEntries
{
    public ElementHoleButtonEntry[] entries;

    public void OnSave()
    {
        if (this.entries != null)
        {
            Array.Sort<ElementHoleButtonEntry>(this.entries, (Comparison<ElementHoleButtonEntry>)((a, b) => string.Compare(a.displayName, b.displayName)));
        }
    }
}
