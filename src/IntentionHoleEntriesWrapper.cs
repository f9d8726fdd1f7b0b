/*
 * Serializable JsonWrapper subclass that carries IntentionHoleEntries.
 */
using System;

[Serializable]
public class IntentionHoleEntriesWrapper : JsonWrapper
{
	public IntentionHoleEntries data;
}
