/*
 * Plays clips from GameSounds by index on the object's AudioSource. PlaySound fires one-shots,
 * either at once or after a delay through PlayAudio. Play instead sets the source's own clip and
 * schedules it on the DSP clock. Pause pauses or resumes that source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundControl : MonoBehaviour
{
    public AudioClip[] GameSounds;

    public void PlaySound(int clip, float delay = 0f, float volume = 1f)
    {
        // An index at or past the array length is ignored.
        if (clip < GameSounds.Length)
        {
            if (delay > 0)
            {
                StartCoroutine(PlayAudio(clip, delay, volume));
            }
            else
            {
                audio.PlayOneShot(GameSounds[clip], volume);
            }
        }
    }

    public void Pause(bool pause)
    {
        if (pause)
        {
            audio.Pause();
        }
        else
        {
            audio.Play();
        }
    }

    public IEnumerator Play(int clip, float delay, float volume)
    {
        // Waits 0.1 s less than the delay, then schedules playback 0.1 s ahead on the DSP clock.
        // The sound therefore starts at the requested delay with sample-accurate timing.
        yield return new WaitForSeconds(delay - .1f);
        double t = AudioSettings.dspTime + .1f;
        if (clip < GameSounds.Length)
        {
            audio.clip = GameSounds[clip];
            audio.volume = volume;
            audio.PlayScheduled(t);
        }
    }

    IEnumerator PlayAudio(int clip, float delay, float volume)
    {
        yield return new WaitForSeconds(delay);
        audio.PlayOneShot(GameSounds[clip], volume);
    }
}
