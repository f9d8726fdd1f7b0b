/*
 * Shows the welcome screen. Login goes to authentication and the walkthrough button starts the
 * walkthrough. A per-frame coroutine stops the text animation as soon as GameManager reports a
 * waiting dialog.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class ScreenWelcome : PoolScreen
{
	public MUIButton buttonLogin;
	public MUIButton buttonWalkthrough;
	
	public GameObject TextParent;

	public ScreenWelcome()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn()
	{
		buttonLogin.clickCallback += LoginCallback;
		buttonWalkthrough.clickCallback += WalkthroughCallback;

		// Started by name so that StopCoroutine with the same name in OnDespawn can stop it;
		// Unity's string overload stops only coroutines started by name.
		StartCoroutine("TextAnimCheckLoop");
	}
	
	public override void OnDespawn()
	{
		buttonLogin.clickCallback -= LoginCallback;
		buttonWalkthrough.clickCallback -= WalkthroughCallback;

		StopCoroutine("TextAnimCheckLoop");

	}

	private IEnumerator TextAnimCheckLoop()
	{
		bool thisIsAHack = true;
		// Checked once per frame; after stopping the animation the loop ends, so the check runs at
		// most until the first waiting dialog.
		while(thisIsAHack)
		{
			if(GameManager.instance.dialogWaiting)
			{
				TextParent.animation.Stop();
				thisIsAHack = false;
			}
			yield return null;
		}
	}

	private void LoginCallback()
	{
		GameManager.instance.GoToAuthentication();
	}
	
	private void WalkthroughCallback()
	{
		GameManager.instance.StartWalkthrough();
	}
}
