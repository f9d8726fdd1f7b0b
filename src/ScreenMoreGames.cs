/*
 * Pooled screen whose only control, an invisible close button, despawns this screen through
 * ScreenStack's persistent-screen path. The constructor leaves depth as the base sets it.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenMoreGames : PoolScreen
{
    [RequiredField]
    public MUIButtonInvisible button_close;
	
    public ScreenMoreGames() : base() {}


    public override void OnScreenSpawn()
    {
		button_close.clickCallback += Close;
    }
    
    public override void OnDespawn()
    {
		button_close.clickCallback -= Close;
    }
	
	private void Close()
	{
		// Despawning goes through the persistent-screen call, which is also what triggers
		// OnDespawn to remove the handler.
		ScreenStack.DespawnPersistentScreen<ScreenMoreGames>( );
	}
}
