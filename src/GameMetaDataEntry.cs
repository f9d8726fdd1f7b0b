/*
 * Data record for one game's metadata: its name, its game id and a list of pro tip strings. It is
 * spawned by prefab name through the base class, and PopulatePrefab copies all three onto the
 * GameMetaData component.
 */
using System;
using UnityEngine;

[Serializable]
public class GameMetaDataEntry : JsonToMonoEntry
{
	public const string prefabName = "GameMetaData";

	public const int GeneratedHashCode = -881549935;

	[DefaultNameField]
	public string gameName;

	/// <summary>
	/// Defaults to Invalid, so an entry that never sets gameId stays distinguishable from a real
	/// id.
	/// </summary>
	public THINQGameID gameId = THINQGameID.Invalid;

	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef[] proTips;

	public override string GetPrefabName()
	{
		return "GameMetaData";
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
		GameMetaData gameMetaData = go.GetComponent(typeof(GameMetaData)) as GameMetaData;
		gameMetaData.gameName = this.gameName;
		gameMetaData.gameId = this.gameId;
		gameMetaData.proTips = this.proTips;
	}
}
