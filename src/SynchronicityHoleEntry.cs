/*
 * Data record for one synchronicity hole: its number, four trophy thresholds, a hole-in-one
 * threshold and its shot list. SpawnPrefab and StubPrefab go through the base class by prefab
 * name. PopulatePrefab copies every field onto the SynchronicityHole component.
 */
using System;
using UnityEngine;

[Serializable]
public class SynchronicityHoleEntry : JsonToMonoEntry
{
	public const string prefabName = "SynchronicityHole";

	public const int GeneratedHashCode = -881549935;

	[DefaultNameField]
	public string holeName;

	public int holeNumber;

	public float trophyThreshold1;

	public float trophyThreshold2;

	public float trophyThreshold3;

	public float trophyThreshold4;

	[RequireType(typeof(SynchronicityShotEntry))]
	public ManagedEntryRef[] shotData;

	/// <summary>
	/// Defaults to 98, matching the JSON default declared on SynchronicityHole.
	/// </summary>
	public float holeInOneThreshold = 98f;

	public override string GetPrefabName()
	{
		return "SynchronicityHole";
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
		// The prefab must carry a SynchronicityHole component, or the as-cast yields null and the
		// next assignment throws.
		SynchronicityHole synchronicityHole = go.GetComponent(typeof(SynchronicityHole)) as SynchronicityHole;
		synchronicityHole.holeName = this.holeName;
		synchronicityHole.holeNumber = this.holeNumber;
		synchronicityHole.trophyThreshold1 = this.trophyThreshold1;
		synchronicityHole.trophyThreshold2 = this.trophyThreshold2;
		synchronicityHole.trophyThreshold3 = this.trophyThreshold3;
		synchronicityHole.trophyThreshold4 = this.trophyThreshold4;
		synchronicityHole.holeInOneThreshold = this.holeInOneThreshold;
		// The shotData array is assigned by reference, so the component and this entry share it.
		synchronicityHole.shotData = this.shotData;
	}
}
