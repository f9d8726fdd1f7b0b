/*
 * Data record for one intention shot: its name and conveyor speed, spawned by prefab name through
 * the base class and copied onto the IntentionShot component.
 */
using System;
using UnityEngine;

[Serializable]
public class IntentionShotEntry : JsonToMonoEntry
{
	public const string prefabName = "IntentionShot";

	public const int GeneratedHashCode = -881549935;

	[DefaultNameField]
	public string shotName;

	/// <summary>
	/// Starts at 0.5 when the serialized data leaves it unset.
	/// </summary>
	public float conveyorSpeed = 0.5f;

	public override string GetPrefabName()
	{
		return "IntentionShot";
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
		// Requires an IntentionShot component on the prefab, since a null as-cast makes the next
		// line throw.
		IntentionShot intentionShot = go.GetComponent(typeof(IntentionShot)) as IntentionShot;
		intentionShot.shotName = this.shotName;
		intentionShot.conveyorSpeed = this.conveyorSpeed;
	}
}
