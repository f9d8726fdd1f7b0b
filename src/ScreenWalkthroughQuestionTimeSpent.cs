/*
 * Shows the time-spent question as five radio-style buttons and a Next button. Option clicks go
 * through RadioButtonCallback so that at most one is on. Next progresses the walkthrough with no
 * check on the selection.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenWalkthroughQuestionTimeSpent : PoolScreen
{
	public MUIButton ButtonNext;
	public MUIButton Button1;
	public MUIButton Button2;
	public MUIButton Button3;
	public MUIButton Button4;
	public MUIButton Button5;
	public Color blueTint;
	public Color noTint;

	public ScreenWalkthroughQuestionTimeSpent()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn()
	{
		ButtonNext.clickCallback += NextCallback;
		// Assigned with = rather than +=, so each spawn leaves exactly one handler per option
		// button.
		Button1.clickCallback = delegate () { RadioButtonCallback(Button1); };
		Button2.clickCallback = delegate () { RadioButtonCallback(Button2); };
		Button3.clickCallback = delegate () { RadioButtonCallback(Button3); };
		Button4.clickCallback = delegate () { RadioButtonCallback(Button4); };
		Button5.clickCallback = delegate () { RadioButtonCallback(Button5); };
		
		if (GameManager.instance.currentGameMode == GameMode.Walkthrough)
		{
			GA.API.Design.NewEvent("Walkthrough:" + GameManager.WalkthroughState.QuestionTimeSpent.ToString());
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
	/// Resets all five options to off and blueTint, then highlights the passed button with noTint;
	/// passing null selects none.
	/// </summary>
	private void RadioButtonCallback(MUIButton button)
	{
		Button1.SetOn(false);
		Button1.muiimage.SetColor(blueTint);
		Button2.SetOn(false);
		Button2.muiimage.SetColor(blueTint);
		Button3.SetOn(false);
		Button3.muiimage.SetColor(blueTint);
		Button4.SetOn(false);
		Button4.muiimage.SetColor(blueTint);
		Button5.SetOn(false);
		Button5.muiimage.SetColor(blueTint);
		
		if (button != null)
		{
			button.SetOn(true);
			button.muiimage.SetColor(noTint);
		}
	}
}
