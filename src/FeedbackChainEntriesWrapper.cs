/*
 * Serializable JsonWrapper subclass carrying a FeedbackChainEntries payload.
 */
using System;

[Serializable]
public class FeedbackChainEntriesWrapper : JsonWrapper
{
	public FeedbackChainEntries data;
}
