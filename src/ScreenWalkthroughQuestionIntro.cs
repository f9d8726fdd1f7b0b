/*
 * Shows the walkthrough's question intro. OK progresses the walkthrough, while Skip asks
 * GameManager to skip the tutorial. Both handlers are attached on spawn and detached on despawn.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenWalkthroughQuestionIntro : PoolScreen
{
	public MUIButton ButtonOk;
	public MUIButton ButtonSkipTutorial;
	
	public ScreenWalkthroughQuestionIntro()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}
	
	public override void OnScreenSpawn()
	{
		ButtonOk.clickCallback += OkCallback;
		ButtonSkipTutorial.clickCallback += SkipCallback;
		
		if (GameManager.instance.currentGameMode == GameMode.Walkthrough)
		{
			GA.API.Design.NewEvent("Walkthrough:" + GameManager.WalkthroughState.QuestionIntro.ToString());
		}
	}
	
	public override void OnDespawn()
	{
		ButtonOk.clickCallback -= OkCallback;
		ButtonSkipTutorial.clickCallback -= SkipCallback;
	}
	
	private void SkipCallback()
	{
		GameManager.instance.SkipTutorial();
	}
	
	private void OkCallback()
	{
		GameManager.instance.ProgressWalkthrough();
	}
}
