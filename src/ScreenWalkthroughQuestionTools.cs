/*
 * Shows the tools question as a Yes/No pair that behaves like radio buttons, plus a Next button
 * that progresses the walkthrough.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenWalkthroughQuestionTools : PoolScreen
{
	public MUIButton ButtonNext;
	public MUIButton ButtonYes;
	public MUIButton ButtonNo;
	public Color blueTint;
	public Color noTint;

	public ScreenWalkthroughQuestionTools()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn()
	{
		ButtonNext.clickCallback += NextCallback;
		// Assignment replaces any previous handler on each spawn.
		ButtonYes.clickCallback = delegate () { RadioButtonCallback(ButtonYes); };
		ButtonNo.clickCallback = delegate () { RadioButtonCallback(ButtonNo); };
		
		if (GameManager.instance.currentGameMode == GameMode.Walkthrough)
		{
			GA.API.Design.NewEvent("Walkthrough:" + GameManager.WalkthroughState.QuestionTools.ToString());
		}
	}

	public override void OnDespawn()
	{
		ButtonNext.clickCallback -= NextCallback;
	}

	private void NextCallback()
	{
		GameManager.instance.ProgressWalkthrough();
	}

	/// <summary>
	/// Both answers are cleared to off and blueTint before the clicked one is set on with noTint;
	/// null leaves neither chosen.
	/// </summary>
	private void RadioButtonCallback(MUIButton button)
	{
		ButtonYes.SetOn(false);
		ButtonYes.muiimage.SetColor(blueTint);
		ButtonNo.SetOn(false);
		ButtonNo.muiimage.SetColor(blueTint);
		
		if (button != null)
		{
			button.SetOn(true);
			button.muiimage.SetColor(noTint);
		}
	}
}
