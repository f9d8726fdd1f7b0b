/*
 * Shows the Awareness intro step of the walkthrough. Two buttons move the walkthrough forward. The
 * Back button and GameManager's global back-navigation event both move it back.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenWalkthroughAwarenessIntro : PoolScreen
{
	public MUIButton ButtonAwarenessGame;
	public MUIButton ButtonLetsImprove;
	public MUIButton ButtonBack;

	public ScreenWalkthroughAwarenessIntro()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn()
	{
		ButtonAwarenessGame.clickCallback += AwarenessGameCallback;
		ButtonLetsImprove.clickCallback += AwarenessGameCallback;
		ButtonBack.clickCallback += BackCallback;
		
		// GameManager is reached through a static instance, so this subscription must be removed
		// in OnDespawn or back navigation would keep calling this screen after it is gone.
		GameManager.instance.onNavigateBack += BackCallback;
		
		if (GameManager.instance.currentGameMode == GameMode.Walkthrough)
		{
			GA.API.Design.NewEvent("Walkthrough:" + GameManager.WalkthroughState.AwarenessIntro.ToString());
		}
	}

	public override void OnDespawn()
	{
		ButtonAwarenessGame.clickCallback -= AwarenessGameCallback;
		ButtonLetsImprove.clickCallback -= AwarenessGameCallback;
		ButtonBack.clickCallback -= BackCallback;
		
		GameManager.instance.onNavigateBack -= BackCallback;
	}

	private void AwarenessGameCallback()
	{
		GameManager.instance.ProgressWalkthrough();
	}
	
	private void BackCallback()
	{
		GameManager.instance.RetrogressWalkthrough();
	}
}
