/*
 * Data record for one synchronicity shot, mirroring the fields of SynchronicityShot. It spawns
 * through the base class by prefab name. PopulatePrefab copies each field onto the
 * SynchronicityShot component.
 */
using System;
using UnityEngine;

[Serializable]
public class SynchronicityShotEntry : JsonToMonoEntry
{
	public const string prefabName = "SynchronicityShot";

	public const int GeneratedHashCode = -881549935;

	[DefaultNameField]
	public string shotName;

	public int totalTicks;

	public TickGap[] silentTicks;

	public TickGap[] hiddenTicks;

	public float tempo;

	public int numberOfDistractions;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef[] soundDistractions;

	public override string GetPrefabName()
	{
		return "SynchronicityShot";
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
		// Requires a SynchronicityShot component on the prefab, since a null as-cast makes the
		// first assignment throw.
		SynchronicityShot synchronicityShot = go.GetComponent(typeof(SynchronicityShot)) as SynchronicityShot;
		synchronicityShot.shotName = this.shotName;
		synchronicityShot.totalTicks = this.totalTicks;
		// silentTicks, hiddenTicks and soundDistractions are arrays shared by reference with the
		// component.
		synchronicityShot.silentTicks = this.silentTicks;
		synchronicityShot.hiddenTicks = this.hiddenTicks;
		synchronicityShot.tempo = this.tempo;
		synchronicityShot.numberOfDistractions = this.numberOfDistractions;
		synchronicityShot.soundDistractions = this.soundDistractions;
	}
}
