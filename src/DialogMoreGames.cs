/*
 * Dialog that, on spawn, resolves each referenced game entry and adds one element spawned from
 * elementPrefab to its list, in array order.
 */
using UnityEngine;
using JsonFx.Json;

[JsonDataClass(true, false, true)]
[AddComponentMenu("")]
public class DialogMoreGames : Dialog {
	[HideInInspector]
	[JsonDataField]
	[RequireType(typeof(ElementMoreGamesEntry))]
	public ManagedEntryRef[] games;
	public MUIList list;
	public AssetManagerRef elementPrefab;

	public override void OnDialogSpawn() {
		foreach (ManagedEntryRef game in games) {
			ElementMoreGamesEntry entry = game.Get<ElementMoreGamesEntry>();
			list.AddListElement(entry.SpawnPrefab((string)elementPrefab));
		}
	}
}
