/*
 * Describes one competition hole button to spawn. It names the ElementCompetitionHoleButton prefab
 * for spawning and stubbing. PopulatePrefab copies myGameAndHole onto that prefab's component,
 * where Init and the click handlers read it.
 */
using System;

[Serializable]
public class ElementCompetitionHoleButtonEntry : JsonToMonoEntry
{
    public const string prefabName = "ElementCompetitionHoleButton";
    public const int GeneratedHashCode = -881549935;
    public GameListElement myGameAndHole;

    public override string GetPrefabName()
    {
        return "ElementCompetitionHoleButton";
    }

    public override PoolRef SpawnPrefab()
    {
        return this.SpawnPrefab("ElementCompetitionHoleButton");
    }

    public override PoolRef StubPrefab()
    {
        return this.StubPrefab("ElementCompetitionHoleButton");
    }

    public override void PopulatePrefab(UnityEngine.GameObject go)
    {
        ElementCompetitionHoleButton component = (ElementCompetitionHoleButton)go.GetComponent(typeof(ElementCompetitionHoleButton));
        component.myGameAndHole = this.myGameAndHole;
    }
}
