/*
 * Data record for one awareness shot: flag counts and timing, distraction settings, and two links
 * to other awareness shots. Because outcomeState1 and outcomeState2 point back at this same entry
 * type, shots can chain into one another. The base class spawns the record by prefab name, and
 * PopulatePrefab copies all eleven fields onto the AwarenessShot component.
 */
using System;
using UnityEngine;

[Serializable]
public class AwarenessShotEntry : JsonToMonoEntry
{
	public const string prefabName = "AwarenessShot";

	public const int GeneratedHashCode = -881549935;

	public int stateNumber;

	[DefaultNameField]
	public string shotName;

	/// <summary>
	/// Unset data yields one flag, shown for 5 after a 0.5 delay, in the units the component uses.
	/// </summary>
	public int numberOfFlags = 1;

	public float flagDisplayDuration = 5f;

	public float flagDisplayDelay = 0.5f;

	public int numberOfFalseFlags;

	/// <summary>
	/// Kept as a single raw string and copied through unchanged; no parsing happens here.
	/// </summary>
	public string movingDistractionList;

	public bool hasMovingDistractions;

	public bool hasAnimatedDistractions;

	[RequireType(typeof(AwarenessShotEntry))]
	public ManagedEntryRef outcomeState1 = 0;

	[RequireType(typeof(AwarenessShotEntry))]
	public ManagedEntryRef outcomeState2 = 0;

	public override string GetPrefabName()
	{
		return "AwarenessShot";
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
		// The prefab must carry an AwarenessShot component, or the as-cast gives null and the next
		// line throws.
		AwarenessShot awarenessShot = go.GetComponent(typeof(AwarenessShot)) as AwarenessShot;
		awarenessShot.stateNumber = this.stateNumber;
		awarenessShot.shotName = this.shotName;
		awarenessShot.numberOfFlags = this.numberOfFlags;
		awarenessShot.flagDisplayDuration = this.flagDisplayDuration;
		awarenessShot.flagDisplayDelay = this.flagDisplayDelay;
		awarenessShot.numberOfFalseFlags = this.numberOfFalseFlags;
		awarenessShot.movingDistractionList = this.movingDistractionList;
		awarenessShot.hasMovingDistractions = this.hasMovingDistractions;
		awarenessShot.hasAnimatedDistractions = this.hasAnimatedDistractions;
		awarenessShot.outcomeState1 = this.outcomeState1;
		awarenessShot.outcomeState2 = this.outcomeState2;
	}
}
