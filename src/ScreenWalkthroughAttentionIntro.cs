/*
 * Shows the Attention intro step of the walkthrough. Both of its buttons only progress the
 * walkthrough, and an analytics event is logged on spawn only in Walkthrough mode. The handlers
 * are attached on spawn and detached on despawn.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenWalkthroughAttentionIntro : PoolScreen
{
	public MUIButton ButtonAttentionGame;
	public MUIButton ButtonLetsImprove;

	public ScreenWalkthroughAttentionIntro()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn()
	{
		ButtonAttentionGame.clickCallback += AttentionGameCallback;
		ButtonLetsImprove.clickCallback += AttentionGameCallback;
		
		if (GameManager.instance.currentGameMode == GameMode.Walkthrough)
		{
			GA.API.Design.NewEvent("Walkthrough:" + GameManager.WalkthroughState.AttentionIntro.ToString());
		}
	}

	public override void OnDespawn()
	{
		ButtonAttentionGame.clickCallback -= AttentionGameCallback;
		ButtonLetsImprove.clickCallback -= AttentionGameCallback;
	}

	private void AttentionGameCallback()
	{
		GameManager.instance.ProgressWalkthrough();
	}
}
