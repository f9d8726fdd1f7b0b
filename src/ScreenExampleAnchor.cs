/*
 * Anchor example: dragging one button makes a screen anchor follow the mouse until the drag ends,
 * and back returns through ScreenStack.
 */
using UnityEngine;



[AddComponentMenu("")]
public class ScreenExampleAnchor : PoolScreen
{
    public MUIButton buttonDrag = null;
    public MUIScreenAnchor anchorButton = null;
    public MUIButton buttonBack = null;

    public override void OnScreenSpawn()
    {
        buttonDrag.dragBeginCallback += DragBeginCallback;
        buttonDrag.dragEndCallback += DragEndCallback;
        buttonBack.clickCallback += BackToMain;
    }

    public override void OnDespawn()
    {
        buttonDrag.dragBeginCallback -= DragBeginCallback;
        buttonDrag.dragEndCallback -= DragEndCallback;
        buttonBack.clickCallback -= BackToMain;
    }

    /// <summary>
    /// anchorToMouse is on only between drag begin and drag end, so the anchor stops where the drag
    /// was released.
    /// </summary>
    void DragBeginCallback()
    {
        anchorButton.anchorToMouse = true;
    }

    void DragEndCallback()
    {
        anchorButton.anchorToMouse = false;
    }

    private void BackToMain()
    {
        ScreenStack.BackButtonClicked();
    }
}
