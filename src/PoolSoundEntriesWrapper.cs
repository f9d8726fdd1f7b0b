/*
 * Wraps the sound entry list in a JsonWrapper for serialization.
 */
using System;
using UnityEngine;

[Serializable]
public class PoolSoundEntriesWrapper : JsonWrapper
{
    public PoolSoundEntries data;
}
