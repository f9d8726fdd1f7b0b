/*
 * Data record for one intention hole, with its number, four trophy thresholds and shot list. The
 * base class spawns it by prefab name, and PopulatePrefab copies every field onto the
 * IntentionHole component.
 */
using System;
using UnityEngine;

[Serializable]
public class IntentionHoleEntry : JsonToMonoEntry
{
	public const string prefabName = "IntentionHole";

	public const int GeneratedHashCode = -881549935;

	[DefaultNameField]
	public string holeName;

	public int holeNumber;

	public float trophyThreshold1;

	public float trophyThreshold2;

	public float trophyThreshold3;

	public float trophyThreshold4;

	[RequireType(typeof(IntentionShotEntry))]
	public ManagedEntryRef[] shotData;

	public override string GetPrefabName()
	{
		return "IntentionHole";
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
		// The prefab must carry an IntentionHole component, or the as-cast yields null and the
		// first assignment throws.
		IntentionHole intentionHole = go.GetComponent(typeof(IntentionHole)) as IntentionHole;
		intentionHole.holeName = this.holeName;
		intentionHole.holeNumber = this.holeNumber;
		intentionHole.trophyThreshold1 = this.trophyThreshold1;
		intentionHole.trophyThreshold2 = this.trophyThreshold2;
		intentionHole.trophyThreshold3 = this.trophyThreshold3;
		intentionHole.trophyThreshold4 = this.trophyThreshold4;
		// The shotData array is shared by reference between this entry and the component.
		intentionHole.shotData = this.shotData;
	}
}
