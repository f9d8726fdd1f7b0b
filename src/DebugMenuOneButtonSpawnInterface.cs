/*
 * Pooled spawn data for a debug menu button: its label and click callback.
 */
using UnityEngine;

public interface DebugMenuOneButtonSpawnInterface : PoolObjectSpawnInterface
{
    string buttonName { get; }
    MUICallback callback { get; }
}
