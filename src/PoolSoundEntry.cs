/*
 * Data record for one pooled sound, with the same settings and defaults as PoolSound's JSON
 * fields; spawning goes through the base class with the "PoolSound" prefab name, and
 * PopulatePrefab copies every setting onto that prefab's PoolSound component.
 */
using System;
using UnityEngine;

[Serializable]
public class PoolSoundEntry : JsonToMonoEntry
{
    #region JsonToMonoEntry
    public const string prefabName = "PoolSound";
    public const int GeneratedHashCode = -881549935; // Hash code generated for PoolSound.cs.
    #endregion JsonToMonoEntry

	// Audio Source settings
	[RequireType(typeof(AudioClip))]
	[DefaultNameField]		public AssetManagerRef clip = "";				// loads this clip
	public float volumeMin = 1f;
	public float volumeMax = 1f;
	public float pitchMin = 1f;
	public float pitchMax = 1f;
	public int priority = 128;			// change channel priority
	public bool overrideDistance;
	/// <summary>
	/// These read PoolSound's static distances when the entry is created, so later changes to them
	/// do not affect existing entries.
	/// </summary>
	public float minDistance = PoolSound.defaultMinDistance;
	public float maxDistance = PoolSound.defaultMaxDistance;
	public bool bypassFx = false;		// bypass FX
	public bool looping = false;
    
	#region Json to MonoEntry Methods
	public override string GetPrefabName()
    {
        return prefabName;
    }

    public override PoolRef SpawnPrefab()
    {
        return SpawnPrefab(GetPrefabName());
    }

    public override PoolRef StubPrefab()
    {
        return StubPrefab(GetPrefabName());
    }

    /// <summary>
    /// Needs a PoolSound component on go, else the first assignment throws NullReferenceException;
    /// each field here has a same-named PoolSound field to copy into.
    /// </summary>
    public override void PopulatePrefab(GameObject go)
    {
        PoolSound PoolSound = go.GetComponent(typeof(PoolSound)) as PoolSound;
		PoolSound.clip = clip;
        PoolSound.volumeMin = volumeMin;
        PoolSound.volumeMax = volumeMax;
        PoolSound.pitchMin = pitchMin;
        PoolSound.pitchMax = pitchMax;
		PoolSound.priority = priority;
		PoolSound.overrideDistance = overrideDistance;
        PoolSound.minDistance = minDistance;
		PoolSound.maxDistance = maxDistance;
		PoolSound.bypassFx = bypassFx;
        PoolSound.looping = looping;
    }
    #endregion Json to MonoEntry Methods
}
