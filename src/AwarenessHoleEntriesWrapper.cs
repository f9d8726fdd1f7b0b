/*
 * Serializable JsonWrapper subclass whose data field holds AwarenessHoleEntries.
 */
using System;

[Serializable]
public class AwarenessHoleEntriesWrapper : JsonWrapper
{
	public AwarenessHoleEntries data;
}
