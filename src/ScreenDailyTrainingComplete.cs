/*
 * Completion dialog that sets GameManager.dialogActive while it is shown; both the continue button
 * and GameManager's close-dialog event despawn it.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenDailyTrainingComplete : PoolScreen
{

    public MUIButton ContinueButton;

    public ScreenDailyTrainingComplete()
    {
        depth = new Depth(Depth.DepthEnum.ScreenDepth);
    }

    public override void OnScreenSpawn()
    {
        GameManager.instance.dialogActive = true;

        ContinueButton.clickCallback += DespawnDailyTrainingComplete;
        GameManager.instance.onCloseDialog += DespawnDailyTrainingComplete;
    }

    /// <summary>
    /// Shared by the button and onCloseDialog; dialogActive is cleared here, after the persistent
    /// screen is despawned, and not in OnDespawn.
    /// </summary>
    void DespawnDailyTrainingComplete()
    {
        ScreenStack.DespawnPersistentScreen<ScreenDailyTrainingComplete>();
        GameManager.instance.dialogActive = false;
    }


    public override void OnDespawn()
    {
        GameManager.instance.onCloseDialog -= DespawnDailyTrainingComplete;
        ContinueButton.clickCallback -= DespawnDailyTrainingComplete;
    }
}
