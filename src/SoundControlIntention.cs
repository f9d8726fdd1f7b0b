/*
 * Plays intention-game sound effects through PoolSoundLocalized, mapping each effect to a clip
 * reference and each group to a list of effects. Random group playback picks one effect and goes
 * through PlayQueuedish. That method waits until the sound in previousSound stops, adds a 0.25 s
 * gap, then spawns the new sound and stores it as previousSound. PlayInterruptable stops that
 * sound instead of waiting for it. Play spawns without touching previousSound, then waits out the
 * clip's length.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SoundControlIntention : MonoBehaviour 
{
    public SoundGroup[] soundGroups;
    public SoundEffect[] soundEffects;
    internal PoolRef previousSound;
    [System.Serializable]
    public class SoundGroup
    {
        public IntentionSoundGroups    soundGroup;
        public IntentionSoundEffects[] effects;
    }
    [System.Serializable]
    public class SoundEffect
    {
        public IntentionSoundEffects effect;
        public ManagedEntryRef       clipRef;
    }

    /// <summary>
    /// Returns the first entry for the effect that has a non-null clipRef, or null when none
    /// matches.
    /// </summary>
    ManagedEntryRef GetEffectClipRef(IntentionSoundEffects effect)
    {
        foreach (SoundEffect s in soundEffects)
        {
            if (s.effect == effect && s.clipRef != null)
            {
                return s.clipRef;
            }
        }
        
        return null;
    }
    
    public void PlaySound(IntentionSoundEffects effect, float delay, float volume)
    {
        StartCoroutine(Play(effect, delay, volume));
    }

    /// <summary>
    /// The same as calling the overload below with a delay of 0.
    /// </summary>
    public void PlayRandomSound(IntentionSoundGroups soundGroup)
    {
        StartCoroutine(_PlayRandomSound(soundGroup, 0f));
    }
    
    public void PlayRandomSound(IntentionSoundGroups soundGroup, float delay)
    {
        StartCoroutine(_PlayRandomSound(soundGroup, delay));
    }
    
    IEnumerator _PlayRandomSound(IntentionSoundGroups soundGroup, float delay)
    {
        yield return new WaitForSeconds(delay);
        
        // Only the first group whose soundGroup matches is used, and with no match nothing plays.
        foreach(SoundGroup g in soundGroups)
        {
            if(g.soundGroup == soundGroup)
            {
                StartCoroutine(PlayQueuedish(g.effects[Random.Range(0, g.effects.Length)], 0f, 1f));
                yield break;
            }
        }
    }

    //========================
    // control type methods
    //========================
    public void Pause(bool pause)
    {
        if (pause)
        {
            this.audio.Pause();
        }
        else
        {
            this.audio.Play();
        }
    }
    
    //========================
    // Enumerator methods
    //========================
    public IEnumerator PlayQueuedish(IntentionSoundEffects effect, float delay, float volume)
    {
        yield return new WaitForSeconds(delay);
        
        // while a sound is playing wait
        while(previousSound.gameObject != null && previousSound.gameObject.audio.isPlaying)
        {
            yield return null;
        }    
        
        // just a small delay to help silence between sounds
        yield return new WaitForSeconds(.25f);
        // The spawned sound is stored so that the next queued or interruptable sound waits on it
        // or stops it.
        previousSound = PoolSoundLocalized.Spawn(GetEffectClipRef(effect), SoundGroupType.SFX);
    }    
    
    public IEnumerator PlayInterruptable(IntentionSoundEffects effect, float delay, float volume)
    {
        yield return new WaitForSeconds(delay);
        
        if (previousSound.gameObject != null)
        {
            previousSound.gameObject.audio.Stop();
        }
        
        previousSound = PoolSoundLocalized.Spawn(GetEffectClipRef(effect), SoundGroupType.SFX);
    }

    public IEnumerator Play(IntentionSoundEffects effect, float delay, float volume)
    {
        yield return new WaitForSeconds(delay);
        
        // This spawn is not stored in previousSound, so queued and interruptable sounds neither
        // wait for it nor stop it.
        PoolSoundLocalized.Spawn(GetEffectClipRef(effect), SoundGroupType.SFX);
        
        // Keeps the coroutine alive for the clip's length, so a caller that yields on Play resumes
        // after the sound ends. PlaySound does not wait on it.
        yield return new WaitForSeconds( GetEffectClipRef(effect).Get<PoolSoundEntry>().clip.Get<AudioClip>().length );
    }
}
