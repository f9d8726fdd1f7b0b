/*
 * Daily bonus screen whose OK button despawns it; the handler is added on each spawn and removed
 * on despawn.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenDailyBonus : PoolScreen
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
