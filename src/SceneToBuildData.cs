/*
 * Serializable JSON-wrapped list of scene entries, each a scene reference plus a bundle flag.
 */
using System;


[Serializable]
public class SceneToBuildEntry : ManagedEntry {
    [DefaultNameField]
    public SceneRef scene;
    public bool bundle;
}

[Serializable,
JsonDataWrapper]
public class SceneToBuildData {
    public SceneToBuildEntry[] entries;
}
