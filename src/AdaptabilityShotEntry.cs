/*
 * Data record for one adaptability shot: difficulty, ball speed, time limit, starting score, the
 * mazes it uses and its start/end point pairs. The base class spawns it by prefab name, and
 * PopulatePrefab writes every field onto the AdaptabilityShot component.
 */
using System;
using UnityEngine;

[Serializable]
public class AdaptabilityShotEntry : JsonToMonoEntry
{
	public const string prefabName = "AdaptabilityShot";

	public const int GeneratedHashCode = -881549935;

	[DefaultNameField]
	public string shotName;

	public AdaptabilityDifficultyLevel difficultyLevel;

	public float ballSpeed;

	public float timeLimit;

	[RequireType(typeof(AdaptabilityMazeObjectEntry))]
	public ManagedEntryRef[] mazes;

	public StartEndPairIndex[] startEndPoints;

	public float startingScore;

	public override string GetPrefabName()
	{
		return "AdaptabilityShot";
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
		// Requires an AdaptabilityShot component on the prefab; without one the as-cast is null
		// and the assignment below throws.
		AdaptabilityShot adaptabilityShot = go.GetComponent(typeof(AdaptabilityShot)) as AdaptabilityShot;
		adaptabilityShot.shotName = this.shotName;
		adaptabilityShot.difficultyLevel = this.difficultyLevel;
		adaptabilityShot.ballSpeed = this.ballSpeed;
		adaptabilityShot.timeLimit = this.timeLimit;
		// mazes and startEndPoints are arrays assigned by reference, so the component and this
		// entry share them.
		adaptabilityShot.mazes = this.mazes;
		adaptabilityShot.startEndPoints = this.startEndPoints;
		adaptabilityShot.startingScore = this.startingScore;
	}
}
