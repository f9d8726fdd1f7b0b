/*
 * Data record for one awareness hole, with its number, four trophy thresholds and shot list.
 * SpawnPrefab and StubPrefab go through the base class using the prefab name, and PopulatePrefab
 * copies the fields onto the AwarenessHole component.
 */
using System;
using UnityEngine;

[Serializable]
public class AwarenessHoleEntry : JsonToMonoEntry
{
	public const string prefabName = "AwarenessHole";

	public const int GeneratedHashCode = -881549935;

	[DefaultNameField]
	public string holeName;

	public int holeNumber;

	public float trophyThreshold1;

	public float trophyThreshold2;

	public float trophyThreshold3;

	public float trophyThreshold4;

	[RequireType(typeof(AwarenessShotEntry))]
	public ManagedEntryRef[] shotData;

	public override string GetPrefabName()
	{
		return "AwarenessHole";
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
		// The prefab must have an AwarenessHole component, or the as-cast returns null and the
		// first assignment throws.
		AwarenessHole awarenessHole = go.GetComponent(typeof(AwarenessHole)) as AwarenessHole;
		awarenessHole.holeName = this.holeName;
		awarenessHole.holeNumber = this.holeNumber;
		awarenessHole.trophyThreshold1 = this.trophyThreshold1;
		awarenessHole.trophyThreshold2 = this.trophyThreshold2;
		awarenessHole.trophyThreshold3 = this.trophyThreshold3;
		awarenessHole.trophyThreshold4 = this.trophyThreshold4;
		// The array is assigned by reference, so the entry and the component share it.
		awarenessHole.shotData = this.shotData;
	}
}
