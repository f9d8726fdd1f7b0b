/*
 * Pooled component describing one UI state as a main screen, a set of persistent screens and a
 * back stack, each an asset reference restricted to GameObject. Its spawn and despawn hooks are
 * empty.
 */
using UnityEngine;

[JsonDataClass(true, true, true)]
[AddComponentMenu("")]
public class UIState : PoolJson
{
	[JsonDataField]
	[RequireType(typeof(GameObject))]
	public AssetManagerRef screen;

	[JsonDataField]
	[RequireType(typeof(GameObject))]
	public AssetManagerRef[] persistentScreens;

	[JsonDataField]
	[RequireType(typeof(GameObject))]
	public AssetManagerRef[] backStack;

	public override void OnJsonSpawn()
	{
	}

	public override void OnDespawn()
	{
	}
}
