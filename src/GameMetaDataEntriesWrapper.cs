/*
 * Serializable JsonWrapper subclass whose data field holds GameMetaDataEntries.
 */
using System;

[Serializable]
public class GameMetaDataEntriesWrapper : JsonWrapper
{
	public GameMetaDataEntries data;
}
