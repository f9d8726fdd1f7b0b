/*
 * Paged list example whose only handler is the back button, hooked on spawn and removed on
 * despawn, returning through ScreenStack.
 */
using UnityEngine;


[AddComponentMenu("")]
public class ScreenExamplePagedList : PoolScreen
{
    public MUIButton buttonBack = null;
    

    public override void OnScreenSpawn()
    {
        buttonBack.clickCallback += BackToMain;
    }

    public override void OnDespawn()
    {
        buttonBack.clickCallback -= BackToMain;
    }

    void BackToMain()
    {
        ScreenStack.BackButtonClicked();
    }
}
