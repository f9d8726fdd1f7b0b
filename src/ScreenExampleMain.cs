/*
 * Main menu of the widget examples. Each of its eleven buttons gets one handler on spawn, and
 * OnDespawn removes it again. Seven of the handlers open an example screen through
 * ScreenStack.ChangeScreen, two open dialogs, and two load an asset folder and refresh the pool so
 * the examples switch skin.
 */
using UnityEngine;



[AddComponentMenu("")]
public class ScreenExampleMain : PoolScreen
{
    public MUIButton buttonOptionsDemo = null;
    public MUIButton buttonLoginDemo = null;
    public MUIButton buttonAnchorDemo = null;
    public MUIButton buttonMouseOverDemo = null;
    public MUIButton buttonListDemo = null;
    public MUIButton pieDemo = null;
    public MUIButton pagedListDemo = null;
    public MUIButton DebugDialogDemo = null;
    public MUIButton DialogDemo = null;
    public MUIButton SkinA = null;
    public MUIButton SkinB = null;

    public override void OnScreenSpawn()
    {
        buttonOptionsDemo.clickCallback += OptionsDemoCallback;
        buttonLoginDemo.clickCallback += LoginDemoCallback;
        buttonAnchorDemo.clickCallback += AnchorDemoCallback;
        buttonMouseOverDemo.clickCallback += MouseOverDemoCallback;
        buttonListDemo.clickCallback += ListDemoCallback;
        pieDemo.clickCallback += PieDemoCallback;
        pagedListDemo.clickCallback += PagedListDemoCallback;
        DebugDialogDemo.clickCallback += DebugDialogCallback;
        DialogDemo.clickCallback += DialogCallback;
        SkinA.clickCallback += SkinACallback;
        SkinB.clickCallback += SkinBCallback;
    }

	/// <summary>
	/// Callbacks added in OnScreenSpawn are removed here, so each further spawn of the pooled
	/// screen adds only one copy to every button.
	/// </summary>
	public override void OnDespawn()
	{
        buttonOptionsDemo.clickCallback -= OptionsDemoCallback;
        buttonLoginDemo.clickCallback -= LoginDemoCallback;
        buttonAnchorDemo.clickCallback -= AnchorDemoCallback;
        buttonMouseOverDemo.clickCallback -= MouseOverDemoCallback;
        buttonListDemo.clickCallback -= ListDemoCallback;
        pieDemo.clickCallback -= PieDemoCallback;
        pagedListDemo.clickCallback -= PagedListDemoCallback;
        DebugDialogDemo.clickCallback -= DebugDialogCallback;
        DialogDemo.clickCallback -= DialogCallback;
        SkinA.clickCallback -= SkinACallback;
        SkinB.clickCallback -= SkinBCallback;
	}

    /// <summary>
    /// Every example screen is opened with the same two true flags, and each example's back button
    /// returns here through ScreenStack.BackButtonClicked.
    /// </summary>
    void OptionsDemoCallback()
    {
        ScreenStack.ChangeScreen<ScreenExampleOptions>(true, true);
    }

    void LoginDemoCallback()
    {
        ScreenStack.ChangeScreen<ScreenExampleLogin>(true, true);
    }

    void AnchorDemoCallback()
    {
        ScreenStack.ChangeScreen<ScreenExampleAnchor>(true, true);
    }

    void MouseOverDemoCallback()
    {
        ScreenStack.ChangeScreen<ScreenExampleMouseOver>(true, true);
    }

    void ListDemoCallback()
    {
        ScreenStack.ChangeScreen<ScreenExampleList>(true, true);
    }

    void PieDemoCallback()
    {
        ScreenStack.ChangeScreen<ScreenExamplePie>(true, true);
    }

    void PagedListDemoCallback()
    {
        ScreenStack.ChangeScreen<ScreenExamplePagedList>(true, true);
    }

    void DebugDialogCallback()
    {
        // A fixed test message and title with two labelled buttons; neither button gets a handler
        // from this screen.
        DebugDialog.DoDialog("Test Message", "Test Title", "Button 1", null, "Button 2", null);
    }

    void DialogCallback()
    {
        // GlobalDialogData supplies the dialog content, and this same method is handed over as the
        // callback.
        Dialog.DoDialog(GlobalDialogData.instance.ExampleDialog, DialogCallback);
    }

    void SkinACallback()
    {
        // The pool refresh follows the load so it works from the folder just loaded; SkinBCallback
        // does the same with the second folder.
        AssetManager.LoadAssetFolder("ExampleSkinA");
        Pool.instance.RefreshAssets();
    }

    void SkinBCallback()
    {
		AssetManager.LoadAssetFolder("ExampleSkinB");
        Pool.instance.RefreshAssets();
    }
}
