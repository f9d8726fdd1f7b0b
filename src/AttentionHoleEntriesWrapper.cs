/*
 * Serializable JsonWrapper subclass whose data field holds AttentionHoleEntries.
 */
using System;

[Serializable]
public class AttentionHoleEntriesWrapper : JsonWrapper
{
	public AttentionHoleEntries data;
}
