/*
 * Serializable JsonWrapper subclass carrying one PoolSoundLocalized payload in data.
 */
using System;
using UnityEngine;

[Serializable]
public class PoolSoundLocalizedWrapper : JsonWrapper
{
	public PoolSoundLocalized data;
}
