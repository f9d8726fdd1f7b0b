/*
 * Friends list screen with a required list and an invisible close button; close despawns the
 * persistent screen through ScreenStack.
 */
using UnityEngine;



[AddComponentMenu("")]
public class ScreenFriendsList : PoolScreen
{
    [RequiredField]
	public MUIList list_friends = null;
    [RequiredField]
    public MUIButtonInvisible button_close = null;

    public override void OnScreenSpawn()
    {
        button_close.clickCallback += Close;
    }

    public override void OnDespawn()
    {
        button_close.clickCallback -= Close;
    }

    void Close()
    {
        ScreenStack.DespawnPersistentScreen<ScreenFriendsList>();
    }
}
