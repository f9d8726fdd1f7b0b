/*
 * Serializable JsonWrapper subclass that carries one AdaptabilityHoleEntries payload in data.
 */
using System;

[Serializable]
public class AdaptabilityHoleEntriesWrapper : JsonWrapper
{
	public AdaptabilityHoleEntries data;
}
