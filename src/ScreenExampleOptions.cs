/*
 * Options example: a toggle button that logs its state, a lock button that disables itself and
 * swaps two panels, and a slider that drives the alpha of a text and an image.
 */
using UnityEngine;



[AddComponentMenu("")]
public class ScreenExampleOptions : PoolScreen
{
    public MUIButton buttonFullScreen = null;
    public MUIText textAlpha = null;
    public MUIImage imageAlphaSliderBG = null;
    public MUISlider sliderAlpha = null;
    public MUIButton buttonLock = null;
    public GameObject panelLocked = null;
    public GameObject panelUnlocked = null;
    public MUIButton buttonBack = null;
    
    public override void OnScreenSpawn()
    {
        buttonFullScreen.clickCallback += ToggleFullScreen;
        buttonLock.clickCallback += LockedButton;
        // The screen is pooled, so the lock button and panels are reset to the unlocked state on
        // every spawn, since LockedButton changes them.
        buttonLock.SetDisabled(false);
        panelLocked.SetActive(false);
        panelUnlocked.SetActive(true);
        sliderAlpha.SetSlidingCallback(RefreshButtonAlpha);
        // The slider starts at the background image's current alpha, so a value set on an earlier
        // visit carries over.
        sliderAlpha.SetScrollValue(imageAlphaSliderBG.GetAlpha(), true, false);
        buttonBack.clickCallback += BackToMain;
    }

    public override void OnDespawn()
    {
        buttonFullScreen.clickCallback -= ToggleFullScreen;
        buttonLock.clickCallback -= LockedButton;
        buttonBack.clickCallback -= BackToMain;
    }

    void ToggleFullScreen()
    {
        Debug.Log("Full Screen " + buttonFullScreen.IsToggled());
    }

    void LockedButton()
    {
        Debug.Log("Locked button clicked");
        buttonLock.SetDisabled(true);
        panelLocked.SetActive(true);
        panelUnlocked.SetActive(false);
    }

    void RefreshButtonAlpha()
    {
        // Copies the slider value, for example 0.4, into both the text's and the image's alpha.
        float alpha = sliderAlpha.GetScrollValue();

        textAlpha.SetAlpha(alpha);
        imageAlphaSliderBG.SetAlpha(alpha);
    }

    void BackToMain()
    {
        ScreenStack.BackButtonClicked();
    }
}
