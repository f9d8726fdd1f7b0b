/*
 * JsonWrapper whose data field carries the regular hole button entries.
 */
using System;

[Serializable]
public class ElementHoleButtonEntriesWrapper : JsonWrapper
{
    public ElementHoleButtonEntries data;
}
