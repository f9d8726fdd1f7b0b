/*
 * Types for sound spawning, SFX or Music groups, plus the music fade states.
 */
using UnityEngine;

public enum SoundGroupType
{
    SFX = 0,
    Music = 1
};

public interface SoundSpawnInterface : JsonSpawnInterface
{
    SoundGroupType soundGroupType { get; }
}

public enum MusicManagerState
{
    Idling = 0,
    FadingIn,
    Playing,
    FadingOut,
};
