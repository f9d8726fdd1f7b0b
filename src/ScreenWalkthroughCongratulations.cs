/*
 * Shows the walkthrough's congratulations step; its single button progresses the walkthrough, and
 * analytics is logged on spawn only in Walkthrough mode.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenWalkthroughCongratulations : PoolScreen
{
	public MUIButton ButtonGameYourBrain;

	public ScreenWalkthroughCongratulations()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn()
	{
		ButtonGameYourBrain.clickCallback += GameYourBrainCallback;
		
		if (GameManager.instance.currentGameMode == GameMode.Walkthrough)
		{
			GA.API.Design.NewEvent("Walkthrough:" + GameManager.WalkthroughState.Congratulations.ToString());
		}
	}

	public override void OnDespawn()
	{
		ButtonGameYourBrain.clickCallback -= GameYourBrainCallback;
	}

	private void GameYourBrainCallback()
	{
		GameManager.instance.ProgressWalkthrough();
	}
}
