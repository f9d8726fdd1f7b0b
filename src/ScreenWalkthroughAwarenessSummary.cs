/*
 * Shows the walkthrough summary with the game score and a Next button that progresses the
 * walkthrough; analytics is logged only in Walkthrough mode.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenWalkthroughAwarenessSummary : PoolScreen
{
	public MUIText AwarenessScoreText;
	public MUIButton ButtonNext;

	public ScreenWalkthroughAwarenessSummary()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}
	
	public override void OnScreenSpawn()
	{
		ButtonNext.clickCallback += NextCallback;
		
		if (GameManager.instance.currentGameMode == GameMode.Walkthrough)
		{
			GA.API.Design.NewEvent("Walkthrough:" + GameManager.WalkthroughState.AttentionSummary.ToString());
		}
		
		float score = (float)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.GameScore);
		// Scores of 100 or more drop decimals and smaller ones keep two. With the current
		// culture's number format, 123.456 gives "123" and 45.678 gives "45.68".
		string format = (score >= 100f) ? "N0" : "N2";

		AwarenessScoreText.SetText((ManagedEntryRefStruct)412339685, score.ToString(format));
	}
	
	public override void OnDespawn()
	{
		ButtonNext.clickCallback -= NextCallback;
	}

	private void NextCallback()
	{
		GameManager.instance.ProgressWalkthrough();
	}
}
