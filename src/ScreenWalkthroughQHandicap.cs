/*
 * Shows the QHandicap step of the walkthrough, whose create-account button only progresses the
 * walkthrough; analytics is logged only in Walkthrough mode.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenWalkthroughQHandicap : PoolScreen
{
	public MUIButton ButtonCreateAccount;

	public ScreenWalkthroughQHandicap()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn()
	{
		ButtonCreateAccount.clickCallback += GoToCreateAccountCallback;
		
		if (GameManager.instance.currentGameMode == GameMode.Walkthrough)
		{
			GA.API.Design.NewEvent("Walkthrough:" + GameManager.WalkthroughState.QHandicap.ToString());
		}
	}

	public override void OnDespawn()
	{
		ButtonCreateAccount.clickCallback -= GoToCreateAccountCallback;
	}

	private void GoToCreateAccountCallback()
	{
		GameManager.instance.ProgressWalkthrough();
	}
}
