/*
 * Groups playing sounds by type, SFX or Music, each with a volume saved in PlayerPrefs; Volume
 * offers static shortcuts to those two volumes. Sounds join on spawn and leave on despawn, and
 * changing a group's volume rescales every sound in it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Volume
{
    public static float SFX 
    {
        get 
        {
            return SoundGroup.dict[SoundGroupType.SFX].volume;
        }
        set 
        {
            SoundGroup.dict[SoundGroupType.SFX].volume = value;
        }
    }

    public static float Music 
    {
        get 
        {
            return SoundGroup.dict[SoundGroupType.Music].volume;
        }
        set 
        {
            SoundGroup.dict[SoundGroupType.Music].volume = value;
        }
    }
}

public class SoundGroup
{
    public static Dictionary<SoundGroupType, SoundGroup> dict = new Dictionary<SoundGroupType, SoundGroup>()
    {
        {SoundGroupType.SFX, new SoundGroup(SoundGroupType.SFX)},
        {SoundGroupType.Music, new SoundGroup(SoundGroupType.Music)}
    };

    private float _volume = 1.0f;
    private SoundGroupType group;
    private bool initialized = false;
    private HashSet<PoolSound> sources = new HashSet<PoolSound>();

    public SoundGroup(SoundGroupType sge)
    {
        group = sge;
    }

    /// <summary>
    /// Loads the saved volume on first use, defaulting to 1; the key is built from the group name,
    /// e.g. "SoundGroupSFXVolume".
    /// </summary>
    void Init()
    {
        if (!initialized)
        {
            _volume = PlayerPrefs.GetFloat("SoundGroup"+group+"Volume", 1f);
            initialized = true;
        }
    }

    public float volume
    {
        get
        {
            Init();
            return _volume;
        }
        set
        {
            Init();
            // Only a changed value is saved and applied; each sound's output is its own base
            // volume times the group volume.
            if (_volume != value)
            {
                _volume = value;
                PlayerPrefs.SetFloat("SoundGroup" + group + "Volume", value);
                foreach (PoolSound s in sources)
                {
                    s.audio.volume = s.volume * _volume;
                }
            }
        }
    }

    public void Add(PoolSound PoolSound)
    {
        Init();
		PoolSound.audio.volume = PoolSound.volume * _volume;
		sources.Add(PoolSound);
	}
	
	public void Remove(PoolSound PoolSound)
	{
        Init();
        // Removing a sound that was never added leaves the set unchanged.
        sources.Remove(PoolSound);
    }
}
