/*
 * Announcement screen with a single OK button that despawns it, hooked on spawn and unhooked on
 * despawn.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenEventAnnouncement : PoolScreen
{
    public MUIButton buttonOK;

    public override void OnScreenSpawn()
    {
        buttonOK.clickCallback += ToNextScreen;
    }

    public override void OnDespawn()
    {
        buttonOK.clickCallback -= ToNextScreen;
    }

    void ToNextScreen()
    {
        Despawn(false);
    }
}
