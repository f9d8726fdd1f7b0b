/*
 * Spawn data in layers: pooled placement, then JSON data, then a dialog's two callbacks and extra
 * arguments.
 */
using UnityEngine;

public interface JsonSpawnInterface : PoolObjectSpawnInterface 
{
    JsonToMonoEntry data { get; }
}

public interface DialogSpawnInterface : JsonSpawnInterface
{
    MUICallback callback1 { get; }
    MUICallback callback2 { get; }
    object[] extraParameters { get; }
}
