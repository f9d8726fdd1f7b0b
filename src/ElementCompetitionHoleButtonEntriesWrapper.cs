/*
 * JsonWrapper whose data field carries the competition hole button entries.
 */
using System;

[Serializable]
public class ElementCompetitionHoleButtonEntriesWrapper : JsonWrapper
{
    public ElementCompetitionHoleButtonEntries data;
}
