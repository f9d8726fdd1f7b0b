/*
 * Serializable JsonWrapper subclass whose data field holds the AdaptabilityMazeObjectEntries list.
 */
using System;

[Serializable]
public class AdaptabilityMazeObjectEntriesWrapper : JsonWrapper
{
	public AdaptabilityMazeObjectEntries data;
}
