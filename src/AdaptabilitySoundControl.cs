/*
 * Plays sound effects by enum through pooled localized spawns. It looks up clips in a table of
 * effect entries, and can pick one effect at random from a named group. Every play runs as a
 * coroutine that first waits out its delay. The queued and interruptable variants store their
 * spawn in previousSound, so the next such call can wait for it or stop it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AdaptabilitySoundControl : MonoBehaviour
{
	[System.Serializable]
	public class SoundGroup
	{
		public AdaptabilitySoundGroups soundGroup;
		public AdaptabilitySoundEffects[] effects		= null;
	}

	[System.Serializable]
	public class SoundEffect
	{
		public AdaptabilitySoundEffects effect;
		public ManagedEntryRef clipRef			= null;
	}
	
	internal PoolRef previousSound				= new PoolRef();

	public SoundGroup[] soundGroups				= null;
	public SoundEffect[] soundEffects			= null;
	
	//--//
	//Audio Functions
	private ManagedEntryRef GetEffectClipRef(AdaptabilitySoundEffects effect)
	{
		// Returns the first entry whose effect matches and that has a clip reference; null when
		// none does.
		foreach(SoundEffect se in soundEffects)
		{
			if(se.effect == effect && se.clipRef != null)
				return se.clipRef;
		}
		
		return null;
	}
	
	public void PlaySound(AdaptabilitySoundEffects effect, float delay = 0.0f, float volume = 1.0f)
	{
       StartCoroutine(Play(effect, delay, volume));
	}

	public void PlayRandomSound(AdaptabilitySoundGroups soundGroup, float delay = 0.0f, float volume = 1.0f)
	{
		StartCoroutine(_PlayRandomSound(soundGroup, delay, volume));
	}

	IEnumerator _PlayRandomSound(AdaptabilitySoundGroups soundGroup, float delay = 0.0f, float volume = 1.0f)
	{
		// This waits for the delay here, then plays the sound with no further delay.
		yield return new WaitForSeconds(delay);

		foreach(SoundGroup sg in soundGroups)
		{
			if(sg.soundGroup == soundGroup)
			{
				// Integer Random.Range excludes its upper bound, so any index from 0 to Length-1
				// can be chosen; only the first group with a matching enum is used.
				PlaySound(sg.effects[Random.Range(0, sg.effects.Length)], 0.0f, volume);
				yield break;
			}
		}
	}

	public void Pause(bool pause)
	{
		if (pause)
		{
			audio.Pause();
			return;
		}
		
		audio.Play();
	}
	
	public IEnumerator PlayQueuedish(AdaptabilitySoundEffects effect, float delay, float volume)
	{
		yield return new WaitForSeconds(delay);
        // Waits while the last recorded sound's object is still playing, then leaves a 0.25 second
        // gap before spawning.
        while (previousSound.gameObject != null && previousSound.gameObject.audio.isPlaying)
            yield return null;
        
        yield return new WaitForSeconds(0.25f);
        previousSound = PoolSoundLocalized.Spawn(GetEffectClipRef(effect), SoundGroupType.SFX);
	}
		
	public IEnumerator PlayInterruptable(AdaptabilitySoundEffects effect, float delay, float volume)
	{
		yield return new WaitForSeconds(delay);
        if (previousSound.gameObject != null)
            previousSound.gameObject.audio.Stop();

        previousSound = PoolSoundLocalized.Spawn(GetEffectClipRef(effect), SoundGroupType.SFX);
	}
	
	private IEnumerator Play(AdaptabilitySoundEffects effect, float delay, float volume)
	{
		yield return new WaitForSeconds(delay);
		// This spawn is not stored in previousSound, so later queued or interruptable calls
		// neither wait for it nor stop it.
		PoolSoundLocalized.Spawn(GetEffectClipRef(effect), SoundGroupType.SFX);
		yield return new WaitForSeconds(GetEffectClipRef(effect).Get<PoolSoundEntry>().clip.Get<AudioClip>().length);
	}
}
