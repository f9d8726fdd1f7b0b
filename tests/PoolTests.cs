using UnityEngine;
using Xunit;

/// <summary>
/// The pool: spawning an asset by name, despawning, reuse of a despawned copy, and what a PoolRef to an earlier
/// spawn still does. Each test spawns its own asset name, registered with AssetManager as a blank prefab.
/// </summary>
[Collection(DataAndPoolCollection.Name)]
public class PoolTests
{
	public class CountingPoolObject : PoolJson
	{
		public int spawns;
		public int despawns;

		public override void OnJsonSpawn()
		{
			spawns++;
		}

		public override void OnDespawn()
		{
			despawns++;
		}
	}

	static GameObject AddPrefab(string name)
	{
		GameObject prefab = Player.MakeAsset(new GameObject(name));
		prefab.AddComponent<CountingPoolObject>();
		AssetManager.AddAsset(name, prefab);
		return prefab;
	}

	[Fact]
	public void SpawnByNameGivesAnActiveCopyOfThatAsset()
	{
		GameObject prefab = AddPrefab("PoolTests.Spawn");

		PoolRef pr = PoolObject.Spawn("PoolTests.Spawn");

		Assert.True(pr.isValid);
		Assert.NotNull(pr.gameObject);
		Assert.NotSame(prefab, pr.gameObject);
		Assert.True(pr.gameObject.activeInHierarchy);
		Assert.Equal("PoolTests.Spawn", pr.gameObject.name);
		Assert.Equal("PoolTests.Spawn", pr.parameters.assetName.name);
		Assert.Equal(1, pr.GetPoolObject<CountingPoolObject>().spawns);

		PoolRef missing = PoolObject.Spawn("PoolTests.NoSuchAsset");
		Assert.False(missing.isValid);
		Assert.Null(missing.gameObject);
	}

	[Fact]
	public void DespawnDeactivatesTheCopyRunsTheHooksAndInvalidatesTheRef()
	{
		AddPrefab("PoolTests.Despawn").GetComponent<CountingPoolObject>().transitionIn = new AnimationClip();
		PoolRef pr = PoolObject.Spawn("PoolTests.Despawn");
		CountingPoolObject po = pr.GetPoolObject<CountingPoolObject>();
		int callbacks = 0;
		po.DespawnCallback = delegate { callbacks++; };

		pr.Despawn();

		Assert.False(pr.isValid);
		Assert.Null(pr.gameObject);
		Assert.Null(pr.GetPoolObject<CountingPoolObject>());
		Assert.Equal(1, po.despawns);
		// with the transition (the default) of a copy that has one (a dialog) the rest waits for the next frame,
		// as DialogManager needs
		Assert.Equal(0, callbacks);
		Player.Frame();
		Assert.False(po.gameObject.activeSelf);
		Assert.Equal(1, callbacks);

		// a second despawn through the same ref does nothing
		pr.Despawn();
		Assert.Equal(1, po.despawns);
		Assert.Equal(1, callbacks);

		// without a transitionIn (a screen) it is all done at once: ScreenHowToAdaptability looks for the screen
		// it changes to right after
		AddPrefab("PoolTests.DespawnAtOnce");
		PoolRef screen = PoolObject.Spawn("PoolTests.DespawnAtOnce");
		screen.GetPoolObject<CountingPoolObject>().DespawnCallback = delegate { callbacks++; };
		screen.Despawn();
		Assert.Equal(2, callbacks);
	}

	[Fact]
	public void ADespawnedCopyIsReusedAndTheRefToItsEarlierSpawnStaysStale()
	{
		AddPrefab("PoolTests.Reuse");
		PoolRef first = PoolObject.Spawn("PoolTests.Reuse");
		GameObject copy = first.gameObject;
		PoolRef other = PoolObject.Spawn("PoolTests.Reuse");
		Assert.NotSame(copy, other.gameObject);

		first.Despawn(false);
		PoolRef second = PoolObject.Spawn("PoolTests.Reuse");

		Assert.Same(copy, second.gameObject);
		Assert.True(second.gameObject.activeSelf);
		Assert.Equal(2, second.GetPoolObject<CountingPoolObject>().spawns);
		Assert.False(first.isValid);
		Assert.Null(first.gameObject);

		// the stale ref must not reach the copy's new spawn
		first.Despawn();
		first.Kill();
		Assert.True(second.isValid);
		Assert.True(copy.activeSelf);
		Assert.Equal(1, second.GetPoolObject<CountingPoolObject>().despawns);
	}

	[Fact]
	public void RespawnBringsBackTheSameCopyAndUpdatesTheRef()
	{
		AddPrefab("PoolTests.Respawn");
		PoolRef pr = PoolObject.Spawn("PoolTests.Respawn");
		GameObject copy = pr.gameObject;
		pr.Despawn(false);

		pr.Respawn();

		Assert.True(pr.isValid);
		Assert.Same(copy, pr.gameObject);
		Assert.True(copy.activeSelf);
		Assert.Equal(2, pr.GetPoolObject<CountingPoolObject>().spawns);
	}

	[Fact]
	public void AnEntrySpawnsItsPrefabFilledWithItsFields()
	{
		GameObject prefab = Player.MakeAsset(new GameObject("PoolTests.Hole"));
		prefab.AddComponent<AwarenessHole>();
		AssetManager.AddAsset("PoolTests.Hole", prefab);
		AwarenessHoleEntry entry = new AwarenessHoleEntry();
		entry.holeName = "Hole 7";
		entry.holeNumber = 7;
		entry.shotData = new ManagedEntryRef[] { 11, 12 };

		PoolRef pr = entry.SpawnPrefab("PoolTests.Hole");

		AwarenessHole hole = pr.GetPoolObject<AwarenessHole>();
		Assert.NotNull(hole);
		Assert.Equal("Hole 7", hole.holeName);
		Assert.Equal(7, hole.holeNumber);
		Assert.Equal(12, hole.shotData[1].id);
	}
}
