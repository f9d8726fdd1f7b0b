/*
 * Sync failure screen with a settable error message and two choices. Cancel returns to the welcome
 * screen; retry shows the loading screen and starts data synchronization again after a short
 * delay.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("")]
public class ScreenSyncError : PoolScreen
{

	public MUIText TextError;
	public MUIButton ButtonCancel;
	public MUIButton ButtonRetry;

	public ScreenSyncError()
	{
		depth = new Depth( Depth.DepthEnum.ScreenDepth );		
	}

	public override void OnScreenSpawn()
	{
		ButtonCancel.clickCallback  +=  ButtonCancelCallback;
		ButtonRetry.clickCallback 	+= ButtonRetryCallback;
	}

	public override void OnDespawn()
	{
		ButtonCancel.clickCallback -=  ButtonCancelCallback;
		ButtonRetry.clickCallback -= ButtonRetryCallback;
	}

	/// <summary>
	/// The text is shown as given, without localization.
	/// </summary>
	public void SetError( string error )
	{
		TextError.SetUnlocalizedText( error );
	}
	void ButtonCancelCallback()
	{
		ScreenStack.DespawnPersistentScreen<ScreenSyncError>();
		ScreenStack.ChangeScreen<ScreenWelcome>( true, true );
	}

	void ButtonRetryCallback()
	{
		ScreenStack.ChangeScreen<ScreenLoading>( true, true );
		ScreenStack.DespawnPersistentScreen<ScreenSyncError>();
		
		StartCoroutine( Retry() );
	}

	IEnumerator Retry()
	{		
		// Waits a quarter second after the loading screen is shown before calling
		// DataSynchronization.
		yield return new WaitForSeconds( 0.25f );
		
		GameManager.instance.DataSynchronization ();
	}
}
