/*
 * Serializable data record for one adaptability hole, which the JSON entry system turns into a
 * pooled prefab. SpawnPrefab and StubPrefab pass the prefab name to the base class. PopulatePrefab
 * then copies each field onto the prefab's AdaptabilityHole component.
 */
using System;
using UnityEngine;

[Serializable]
public class AdaptabilityHoleEntry : JsonToMonoEntry
{
	public const string prefabName = "AdaptabilityHole";

	public const int GeneratedHashCode = -881549935;

	[DefaultNameField]
	public string holeName;

	public int holeNumber;

	public float trophyThreshold1;

	public float trophyThreshold2;

	public float trophyThreshold3;

	public float trophyThreshold4;

	[RequireType(typeof(AdaptabilityShotEntry))]
	public ManagedEntryRef[] shotData;

	public override string GetPrefabName()
	{
		// Returns the same literal as the prefabName constant rather than the constant itself, so
		// a rename must change both.
		return "AdaptabilityHole";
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
		// The prefab must carry an AdaptabilityHole component, because the as-cast yields null
		// without one and the first assignment then throws.
		AdaptabilityHole adaptabilityHole = go.GetComponent(typeof(AdaptabilityHole)) as AdaptabilityHole;
		adaptabilityHole.holeName = this.holeName;
		adaptabilityHole.holeNumber = this.holeNumber;
		adaptabilityHole.trophyThreshold1 = this.trophyThreshold1;
		adaptabilityHole.trophyThreshold2 = this.trophyThreshold2;
		adaptabilityHole.trophyThreshold3 = this.trophyThreshold3;
		adaptabilityHole.trophyThreshold4 = this.trophyThreshold4;
		// Arrays are reference types, so the component and this entry share one shotData array
		// instance.
		adaptabilityHole.shotData = this.shotData;
	}
}
