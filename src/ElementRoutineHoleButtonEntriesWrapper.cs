/*
 * JsonWrapper whose data field carries the routine hole button entries.
 */
using System;

[Serializable]
public class ElementRoutineHoleButtonEntriesWrapper : JsonWrapper
{
    public ElementRoutineHoleButtonEntries data;
}
