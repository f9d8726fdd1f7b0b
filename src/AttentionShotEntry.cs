/*
 * Data record for one attention shot, holding only plain values: rotation angle, random rotation
 * and colour ranges, and game speed. It spawns through the base class by prefab name, and
 * PopulatePrefab writes each value onto the AttentionShot component.
 */
using System;
using UnityEngine;

[Serializable]
public class AttentionShotEntry : JsonToMonoEntry
{
	public const string prefabName = "AttentionShot";

	public const int GeneratedHashCode = -881549935;

	[DefaultNameField]
	public string shotName;

	public float rotationAngle;

	public int randomRotationMin;

	public int randomRotationMax;

	public int randomColorMin;

	public int randomColorMax;

	/// <summary>
	/// Starts at 60 whenever the serialized data leaves it unset.
	/// </summary>
	public float gameSpeed = 60f;

	public override string GetPrefabName()
	{
		return "AttentionShot";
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
		// Requires an AttentionShot component on the prefab, since a null as-cast makes the next
		// line throw.
		AttentionShot attentionShot = go.GetComponent(typeof(AttentionShot)) as AttentionShot;
		attentionShot.shotName = this.shotName;
		attentionShot.gameSpeed = this.gameSpeed;
		attentionShot.rotationAngle = this.rotationAngle;
		attentionShot.randomRotationMin = this.randomRotationMin;
		attentionShot.randomRotationMax = this.randomRotationMax;
		attentionShot.randomColorMin = this.randomColorMin;
		attentionShot.randomColorMax = this.randomColorMax;
	}
}
