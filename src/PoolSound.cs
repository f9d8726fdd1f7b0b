/*
 * Pooled audio emitter driven by JSON-backed settings: Spawn asks the pool for an instance, and on
 * spawn it loads its clip, randomizes volume and pitch, applies distance and effect settings,
 * joins its sound group and plays. Each pool update despawns it once its timer reaches the play
 * time, and despawning leaves the group.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("DALVERO/Sound/PoolSound")]
[ExecuteInEditMode]
[JsonDataClass(true,true,true)]
public class PoolSound : PoolJson
{
    public static float			defaultMinDistance = 1f;
    public static float			defaultMaxDistance = 50f;
	
	[DefaultNameField]
	[RequireType(typeof(AudioClip))]
	[JsonDataField("")]			public AssetManagerRef clip = "";
	/// <summary>
	/// The JsonDataField arguments mirror the initial values set in PoolSoundEntry.
	/// </summary>
	[JsonDataField("1.0f")]		public float volumeMin;
	[JsonDataField("1.0f")]		public float volumeMax;
	[JsonDataField("1.0f")]		public float pitchMin;
	[JsonDataField("1.0f")]		public float pitchMax;
	[JsonDataField("128")]		public int priority;
	
	[JsonDataField()]			public bool overrideDistance;
	[JsonDataField("PoolSound.defaultMinDistance")]		public float minDistance;
	[JsonDataField("PoolSound.defaultMaxDistance")]		public float maxDistance;
	
	[JsonDataField()]			public bool bypassFx;
	[JsonDataField()]			public bool looping = false;
	
	//No need to serialize these
	internal float volume = 1f;
	/// <summary>
	/// Timer value at which PoolUpdate despawns this sound; set on spawn.
	/// </summary>
	internal float killTime;
	
    public static PoolRef Spawn(PoolSoundEntry data, SoundGroupType soundGroupType = SoundGroupType.SFX)
    {
        // Uses the asset named "PoolSound" at the origin with no parent.
        return Spawn((AssetManagerRefStruct)"PoolSound", Vector3.zero, Quaternion.identity, null, data, soundGroupType);
    }

    public static PoolRef Spawn(AssetManagerRefStruct assetReference, Vector3 position = new Vector3(), Quaternion rotation = new Quaternion(), Transform parent = null, PoolSoundEntry data = null, SoundGroupType soundGroupType = SoundGroupType.SFX)
    {
        SoundSpawnParams InstantiationData = new SoundSpawnParams(assetReference, position, rotation, parent, data, soundGroupType);
        return Pool.instance.Spawn<PoolSound>(InstantiationData, false);
    }

    #region Properties
    /// <summary>
    /// Typesafe data
    /// </summary>
    public SoundSpawnInterface data
    {
        get
        {
            return (SoundSpawnInterface)_data;
        }
        set
        {
            _data = value;
        }
    }
    #endregion Properties

    #region PoolObject Lifecycle
    public override void OnJsonSpawn()
    {
        // Assign the running clip property == input clip
        audio.clip = clip.Get<AudioClip>();
        // Without a clip it logs and returns before joining a group or playing.
        if (audio.clip == null)
        {
            GeneratedPlugin.DebugLog("missing clip on " + clip.name);
            return;
        }

        // initial settings
        volume = UnityEngine.Random.Range(volumeMin, volumeMax);
        audio.volume = volume;
        audio.pan = 0f;
        // The float Range is inclusive; with the defaults of 1 both volume and pitch stay at 1.
        audio.pitch = UnityEngine.Random.Range(pitchMin, pitchMax);
        audio.priority = priority;
        audio.bypassEffects = bypassFx;
        if ( overrideDistance )
        {
            audio.minDistance = minDistance;
            audio.maxDistance = maxDistance;
        }
        else
        {
            audio.minDistance = defaultMinDistance;
            audio.maxDistance = defaultMaxDistance;
        }

        // looping == unlimited lifetime
        audio.loop = looping;
        // Play time shrinks as pitch rises, e.g. a 2 s clip at pitch 2 lasts 1 s and at pitch 0.5
        // lasts 4 s.
        if (looping)
            killTime = float.PositiveInfinity;
        else
            killTime = audio.clip.length / audio.pitch;

        // middle of the road settings
        audio.rolloffMode = AudioRolloffMode.Linear;
        audio.dopplerLevel = 0f;

        // sound on!
        SoundGroup.dict[data.soundGroupType].Add(this);
        // Joining the group above replaced the volume with volume times group volume, e.g. 0.8 ×
        // 0.5 gives 0.4, before playback starts.
        audio.Play();
    }

    public override void OnDespawn()
    {
        SoundGroup.dict[data.soundGroupType].Remove(this);
    }

    public override void PoolUpdate()
    {
        // A looping sound has an infinite kill time, so this check never despawns it.
        if (killTime <= timer)
        {
            Despawn();
        }
    }
    #endregion PoolObject Lifecycle
	
}
