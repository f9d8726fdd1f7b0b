/*
 * Describes one routine hole button to spawn. It names the ElementRoutineHoleButton prefab for
 * spawning and stubbing. PopulatePrefab copies myGameAndHole onto that prefab's component, where
 * Init and the click handler read it.
 */
using System;

[Serializable]
public class ElementRoutineHoleButtonEntry : JsonToMonoEntry
{
    public const string prefabName = "ElementRoutineHoleButton";
    public const int GeneratedHashCode = -881549935;
    public GameListElement myGameAndHole;

    public override string GetPrefabName()
    {
        return "ElementRoutineHoleButton";
    }

    public override PoolRef SpawnPrefab()
    {
        return this.SpawnPrefab("ElementRoutineHoleButton");
    }

    public override PoolRef StubPrefab()
    {
        return this.StubPrefab("ElementRoutineHoleButton");
    }

    public override void PopulatePrefab(UnityEngine.GameObject go)
    {
        ElementRoutineHoleButton component = (ElementRoutineHoleButton)go.GetComponent(typeof(ElementRoutineHoleButton));
        component.myGameAndHole = this.myGameAndHole;
    }
}
