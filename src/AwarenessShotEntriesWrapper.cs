/*
 * Serializable JsonWrapper subclass holding one AwarenessShotEntries payload.
 */
using System;

[Serializable]
public class AwarenessShotEntriesWrapper : JsonWrapper
{
	public AwarenessShotEntries data;
}
