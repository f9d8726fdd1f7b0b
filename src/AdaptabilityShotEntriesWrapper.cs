/*
 * Serializable JsonWrapper subclass carrying one AdaptabilityShotEntries payload in data.
 */
using System;

[Serializable]
public class AdaptabilityShotEntriesWrapper : JsonWrapper
{
	public AdaptabilityShotEntries data;
}
