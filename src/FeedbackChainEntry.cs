/*
 * Minimal data record that spawns the feedback chain prefab through the base class and copies its
 * single chainId onto the FeedbackChain component.
 */
using System;
using UnityEngine;

[Serializable]
public class FeedbackChainEntry : JsonToMonoEntry
{
	public const string prefabName = "FeedbackChain";

	public const int GeneratedHashCode = -881549935;

	public int chainId;

	public override string GetPrefabName()
	{
		return "FeedbackChain";
	}

	public override PoolRef SpawnPrefab()
	{
		return base.SpawnPrefab(this.GetPrefabName());
	}

	public override PoolRef StubPrefab()
	{
		return base.StubPrefab(this.GetPrefabName());
	}

	public override void PopulatePrefab(GameObject go)
	{
		// Requires a FeedbackChain component on the prefab, since a null as-cast makes the next
		// line throw.
		FeedbackChain feedbackChain = go.GetComponent(typeof(FeedbackChain)) as FeedbackChain;
		feedbackChain.chainId = this.chainId;
	}
}
