/*
 * Options screen on which only the sound-effects button works; the music, push-notification and
 * invite buttons are disabled each time the screen spawns.
 */
using UnityEngine;
using SmartLocalization;

[AddComponentMenu("")]
public class ScreenOptions : PoolScreen
{
    public MUIButton button_soundEffects;
    public MUIButton button_music;
    public MUIButton button_pushNotifications;
    public MUIButton button_allowInvites;

    public ScreenOptions()
        : base()
    {
        this.depth = new Depth(Depth.DepthEnum.ScreenDepth);
    }


    public override void OnScreenSpawn()
    {
        button_soundEffects.clickCallback += MuteAudio;
        button_music.SetDisabled(true);
        button_pushNotifications.SetDisabled(true);
        button_allowInvites.SetDisabled(true);
    }

    public override void OnDespawn()
    {
        button_soundEffects.clickCallback -= MuteAudio;
    }

    void MuteAudio()
    {
        // AudioListener.pause pauses or resumes every audio source heard by the listener that does
        // not ignore listener pause, so this affects more than just sound effects.
        AudioListener.pause = !AudioListener.pause;
    }
}
