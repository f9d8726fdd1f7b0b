/*
 * Serializable data for the more-games dialog; PopulatePrefab copies each reference unchanged onto
 * the spawned DialogMoreGames.
 */
using System;
using UnityEngine;

[Serializable]
public class DialogMoreGamesEntry : JsonToMonoEntry {
	public new const string prefabName = "DialogMoreGames";
	public const int GeneratedHashCode = 0;
	public override string GetPrefabName() { return prefabName; }
	public override PoolRef SpawnPrefab()  { return SpawnPrefab(GetPrefabName()); }
	public override PoolRef StubPrefab()  { return StubPrefab(GetPrefabName()); }

	[RequireType(typeof (ElementMoreGamesEntry))]
	public ManagedEntryRef[] games;
	[RequireType(typeof (GameObject))]
	public AssetManagerRef prefabOverride = string.Empty;
	[RequireType(typeof (LocalizedStringEntry))]
	public ManagedEntryRef TextButton1 = 0;
	[RequireType(typeof (LocalizedStringEntry))]
	public ManagedEntryRef TextButton2 = 0;
	[RequireType(typeof (LocalizedStringEntry))]
	public ManagedEntryRef Title = 0;
	[RequireType(typeof (LocalizedStringEntry))]
	public ManagedEntryRef Message = 0;
	[RequireType(typeof (MUITextureAsset))]
	public AssetManagerRef Image = string.Empty;
	public override void PopulatePrefab(GameObject go)  {
		// References are copied, not resolved content, and the games array is shared, so later
		// edits to its elements show on both objects.
		var prefabRef = go.GetComponent(typeof (DialogMoreGames)) as DialogMoreGames;

		prefabRef.games = games;
		prefabRef.prefabOverride = prefabOverride;
		prefabRef.TextButton1 = TextButton1;
		prefabRef.TextButton2 = TextButton2;
		prefabRef.Title = Title;
		prefabRef.Message = Message;
		prefabRef.Image = Image;
	}

}
