/*
 * Serializable JsonWrapper subclass whose data field holds IntentionShotEntries.
 */
using System;

[Serializable]
public class IntentionShotEntriesWrapper : JsonWrapper
{
	public IntentionShotEntries data;
}
