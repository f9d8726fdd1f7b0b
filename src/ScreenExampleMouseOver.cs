/*
 * Mouse-over example: hovering one button greys an image and leaving restores it, and back returns
 * through ScreenStack.
 */
using UnityEngine;



[AddComponentMenu("")]
public class ScreenExampleMouseOver : PoolScreen
{
    public MUIButton button = null;
    public MUIImage image = null;
    public MUIButton buttonBack = null;

    public override void OnScreenSpawn()
    {
        button.mouseOverCallback += OnMouseOverCallback;
        button.mouseLeaveCallback += OnMouseLeaveCallback;
        buttonBack.clickCallback += BackToMain;
    }

    public override void OnDespawn()
    {
        button.mouseOverCallback -= OnMouseOverCallback;
        button.mouseLeaveCallback -= OnMouseLeaveCallback;
        buttonBack.clickCallback -= BackToMain;
    }

    /// <summary>
    /// Enter and leave are paired, so the image is grey only while the pointer is over the button.
    /// </summary>
    void OnMouseOverCallback()
    {
        image.SetGray(true);
    }

    void OnMouseLeaveCallback()
    {
        image.SetGray(false);
    }

    void BackToMain()
    {
        ScreenStack.BackButtonClicked();
    }
}
