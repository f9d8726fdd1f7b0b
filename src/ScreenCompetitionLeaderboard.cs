/*
 * Shows the leaderboard as a persistent screen that is spawned on entry and despawned on exit. A
 * finished notice with a details button appears only when no competition is active. The
 * leaderboard prefab's transitionIn is cleared for the spawn and restored right after, so this
 * leaderboard appears without its in animation while the prefab keeps its clip for later spawns.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenCompetitionLeaderboard : PoolScreen
{
	ScreenLeaderboard leaderboardScreen;
	public GameObject ScreenLeaderboardPrefab;
	
	public MUIText TextCompetitionFinished;
	public MUIButton ButtonMoreDetails;
	
	public ScreenCompetitionLeaderboard()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}
	
	public override void OnScreenSpawn()
	{
		AnimationClip transitionIn = ScreenLeaderboardPrefab.GetComponent<ScreenLeaderboard>().transitionIn;
		ScreenLeaderboardPrefab.GetComponent<ScreenLeaderboard>().transitionIn = null;
		PoolRef spawnRef = ScreenStack.SpawnPersistentScreen<ScreenLeaderboard>();
		leaderboardScreen = spawnRef.gameObject.GetComponent<ScreenLeaderboard>();
		ScreenLeaderboardPrefab.GetComponent<ScreenLeaderboard>().transitionIn = transitionIn;
		
		ButtonMoreDetails.clickCallback += MoreDetailsCallback;
		if(GameManager.instance.CompetitionActive)
		{
			TextCompetitionFinished.gameObject.SetActive(false);
			ButtonMoreDetails.gameObject.SetActive(false);
		}
		else
		{
			TextCompetitionFinished.gameObject.SetActive(true);
			ButtonMoreDetails.gameObject.SetActive(true);
		}
	}
	
	public override void OnDespawn()
	{
		ScreenStack.DespawnPersistentScreen<ScreenLeaderboard>();
		ButtonMoreDetails.clickCallback -= MoreDetailsCallback;
	}
	
	void MoreDetailsCallback()
	{
		Application.OpenURL("http://www.sportsapp.example");
	}
}
