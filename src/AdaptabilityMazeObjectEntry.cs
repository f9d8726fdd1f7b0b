/*
 * Data record for one maze object, spawned through the base entry class under the prefab name it
 * returns. PopulatePrefab copies the maze name and maze asset reference onto the
 * AdaptabilityMazeObject component.
 */
using System;
using UnityEngine;

[Serializable]
public class AdaptabilityMazeObjectEntry : JsonToMonoEntry
{
	public const string prefabName = "AdaptabilityMazeObject";

	public const int GeneratedHashCode = -881549935;

	[DefaultNameField]
	public string mazeName;

	[RequireType(typeof(AdaptabilityMaze))]
	public AssetManagerRef adaptabilityMaze = string.Empty;

	public override string GetPrefabName()
	{
		return "AdaptabilityMazeObject";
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
		// The prefab must have an AdaptabilityMazeObject component, or the as-cast gives null and
		// the next line throws.
		AdaptabilityMazeObject adaptabilityMazeObject = go.GetComponent(typeof(AdaptabilityMazeObject)) as AdaptabilityMazeObject;
		adaptabilityMazeObject.mazeName = this.mazeName;
		adaptabilityMazeObject.adaptabilityMaze = this.adaptabilityMaze;
	}
}
