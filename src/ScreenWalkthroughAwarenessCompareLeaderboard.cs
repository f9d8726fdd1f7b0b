/*
 * Shows the walkthrough's leaderboard comparison step for the Awareness game. It spawns the
 * persistent leaderboard screen at y 1.335 and fills it from a coroutine. On failure, a dialog
 * offers a retry or moving on, and despawning removes the leaderboard screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("")]
public class ScreenWalkthroughAwarenessCompareLeaderboard : PoolScreen
{
	public MUIButton ButtonNext;

	private ScreenLeaderboard leaderboardScreen;
	private bool firstRun = true; // Ignore coroutine start on first run

	public ScreenWalkthroughAwarenessCompareLeaderboard()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn()
	{
		ButtonNext.clickCallback += NextCallback;

		leaderboardScreen = ScreenStack.SpawnPersistentScreen<ScreenLeaderboard>().gameObject.GetComponent<ScreenLeaderboard>();
		leaderboardScreen.transform.localPosition = new Vector3(leaderboardScreen.transform.localPosition.x, 1.335f, leaderboardScreen.transform.localPosition.z);

		StartCoroutine(RefreshLeaderboard());
		
		if (GameManager.instance.currentGameMode == GameMode.Walkthrough)
		{
			GA.API.Design.NewEvent("Walkthrough:" + GameManager.WalkthroughState.AwarenessCompareLeaderboard.ToString());
		}
	}

	private IEnumerator RefreshLeaderboard()
	{
		// On a retry, the Awareness score is submitted and the coroutine yields each frame until
		// LeaderboardManager's walkthrough data is ready.
		if (!firstRun)
		{
			float localScore = (float)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.GameScore);
			GameManager.instance.RequestWalkthroughGameLeadersAndRank(OBROVIO.Common.OBROVIOGameID.Awareness, localScore);

			while (!LeaderboardManager.instance.walkthroughDataReady)
			{
				yield return null;
			}
		}
		firstRun = false;
		
		// On a false result, retry restarts the coroutine through the request path; the
		// alternative progresses the walkthrough.
		if(!leaderboardScreen.UpdateLeaderboardData(0))
		{
			Dialog.DoDialog(GlobalDialogData.instance.ConnectionFailedWalkthrough, 
				delegate() { StartCoroutine(RefreshLeaderboard()); }, 
				NextCallback);
		}
	}

	public override void OnDespawn()
	{
		ButtonNext.clickCallback -= NextCallback;
		
		ScreenStack.DespawnPersistentScreen<ScreenLeaderboard>();
	}

	private void NextCallback()
	{
		GameManager.instance.ProgressWalkthrough();
	}
}
