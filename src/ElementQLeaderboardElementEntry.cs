/*
 * Names the ElementQLeaderboardElement prefab for spawning and stubbing. PopulatePrefab writes
 * nothing onto the spawned row, whose texts are filled through the element's Refresh overloads.
 */
using System;

[Serializable]
public class ElementQLeaderboardElementEntry : JsonToMonoEntry
{
    public const string prefabName = "ElementQLeaderboardElement";
    public const int GeneratedHashCode = -881549935;

    public override string GetPrefabName()
    {
        return "ElementQLeaderboardElement";
    }

    public override PoolRef SpawnPrefab()
    {
        return this.SpawnPrefab("ElementQLeaderboardElement");
    }

    public override PoolRef StubPrefab()
    {
        return this.StubPrefab("ElementQLeaderboardElement");
    }

    public override void PopulatePrefab(UnityEngine.GameObject go)
    {
    }
}
