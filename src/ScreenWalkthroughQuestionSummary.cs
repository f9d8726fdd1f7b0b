/*
 * Shows the walkthrough's question summary, whose Let's Go button only progresses the walkthrough;
 * analytics is logged only in Walkthrough mode.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenWalkthroughQuestionSummary : PoolScreen
{
	public MUIButton ButtonLetsGo;

	public ScreenWalkthroughQuestionSummary()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn()
	{
		ButtonLetsGo.clickCallback += LetsGoCallback;
		
		if (GameManager.instance.currentGameMode == GameMode.Walkthrough)
		{
			GA.API.Design.NewEvent("Walkthrough:" + GameManager.WalkthroughState.QuestionSummary.ToString());
		}
	}

	public override void OnDespawn()
	{
		ButtonLetsGo.clickCallback -= LetsGoCallback;
	}

	private void LetsGoCallback()
	{
		GameManager.instance.ProgressWalkthrough();
	}
}
