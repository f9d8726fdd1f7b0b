/*
 * Data record for one attention hole, with its number, four trophy thresholds and shot list. The
 * base class spawns it by prefab name, and PopulatePrefab copies each value onto the AttentionHole
 * component.
 */
using System;
using UnityEngine;

[Serializable]
public class AttentionHoleEntry : JsonToMonoEntry
{
	public const string prefabName = "AttentionHole";

	public const int GeneratedHashCode = -881549935;

	[DefaultNameField]
	public string holeName;

	public int holeNumber;

	public float trophyThreshold1;

	public float trophyThreshold2;

	public float trophyThreshold3;

	public float trophyThreshold4;

	[RequireType(typeof(AttentionShotEntry))]
	public ManagedEntryRef[] shotData;

	public override string GetPrefabName()
	{
		return "AttentionHole";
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
		// The prefab must carry an AttentionHole component, or the as-cast yields null and the
		// first assignment throws.
		AttentionHole attentionHole = go.GetComponent(typeof(AttentionHole)) as AttentionHole;
		attentionHole.holeName = this.holeName;
		attentionHole.holeNumber = this.holeNumber;
		attentionHole.trophyThreshold1 = this.trophyThreshold1;
		attentionHole.trophyThreshold2 = this.trophyThreshold2;
		attentionHole.trophyThreshold3 = this.trophyThreshold3;
		attentionHole.trophyThreshold4 = this.trophyThreshold4;
		// The shotData array is shared by reference between this entry and the component.
		attentionHole.shotData = this.shotData;
	}
}
