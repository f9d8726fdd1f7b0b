/*
 * Names the ElementHoleButton prefab for spawning and stubbing; PopulatePrefab writes nothing onto
 * the spawned object.
 */
using System;

[Serializable]
public class ElementHoleButtonEntry : JsonToMonoEntry
{
    public const string prefabName = "ElementHoleButton";
    public const int GeneratedHashCode = -881549935;

    public override string GetPrefabName()
    {
        return "ElementHoleButton";
    }

    public override PoolRef SpawnPrefab()
    {
        return this.SpawnPrefab("ElementHoleButton");
    }

    public override PoolRef StubPrefab()
    {
        return this.StubPrefab("ElementHoleButton");
    }

    public override void PopulatePrefab(UnityEngine.GameObject go)
    {
    }
}
