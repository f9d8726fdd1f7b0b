/*
 * Serializable JsonWrapper subclass that carries an AttentionShotEntries payload.
 */
using System;

[Serializable]
public class AttentionShotEntriesWrapper : JsonWrapper
{
	public AttentionShotEntries data;
}
