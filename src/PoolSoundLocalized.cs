/*
 * Holds the localized pool sound entries and spawns sounds from an entry reference. Spawn resolves
 * the reference to a concrete PoolSoundEntry and hands it to PoolSound.Spawn. A localized entry is
 * first mapped to its per-language sound, and a plain reference is used directly. OnSave sorts the
 * entries in place by displayName.
 */
using System;
using UnityEngine;

[Serializable]
[JsonDataWrapper]
public class PoolSoundLocalized
{
	public PoolSoundLocalizedEntry[] entries;

	public static PoolRef Spawn(ManagedEntryRef data, SoundGroupType soundGroupType = SoundGroupType.SFX)
	{
		// Convenience overload that spawns the "PoolSound" asset at the origin with no rotation
		// and no parent.
		return PoolSoundLocalized.Spawn("PoolSound", Vector3.zero, Quaternion.identity, null, data, soundGroupType);
	}

	public static PoolRef Spawn(AssetManagerRefStruct assetReference, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion), Transform parent = null, ManagedEntryRef data = null, SoundGroupType soundGroupType = SoundGroupType.SFX)
	{
		// This branch runs only when the reference resolves to a localized entry.
		if (data.Get<PoolSoundLocalizedEntry>() != null)
		{
			// The localized entry yields another reference, which must resolve to a plain
			// PoolSoundEntry for the sound to play as configured.
			if (data.Get<PoolSoundLocalizedEntry>().GetLocalizedPoolSound().Get<PoolSoundEntry>() != null)
			{
				return PoolSound.Spawn(assetReference, position, rotation, parent, data.Get<PoolSoundLocalizedEntry>().GetLocalizedPoolSound().Get<PoolSoundEntry>(), soundGroupType);
			}
			Debug.LogWarning("CANNOT FIND POOLSOUNDLOCALIZED! PLAYING THUNDER CRACK RUMBLE!");
			// When the localized lookup finds nothing, a warning is logged and a fixed entry is
			// fetched by id from JsonManager, so a sound still plays.
			return PoolSound.Spawn(assetReference, position, rotation, parent, JsonManager.GetEntry<PoolSoundEntry>(1207736996u), soundGroupType);
		}
		// A reference that is not a localized entry is treated as a plain PoolSoundEntry.
		return PoolSound.Spawn(assetReference, position, rotation, parent, data.Get<PoolSoundEntry>(), soundGroupType);
	}

	public void OnSave()
	{
		if (this.entries != null)
		{
			Array.Sort<PoolSoundLocalizedEntry>(this.entries, (PoolSoundLocalizedEntry a, PoolSoundLocalizedEntry b) => string.Compare(a.displayName, b.displayName));
		}
	}
}
