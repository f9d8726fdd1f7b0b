/*
 * Leaderboard tab bar with six radio-style buttons that choose which game's data a separate
 * persistent ScreenLeaderboard shows. On spawn it wires each button's click handler, spawns the
 * leaderboard screen with its entry animation suppressed, and highlights Overall. Each click
 * highlights its own button and asks the leaderboard to reload for the matching THINQGameID cast
 * to int. OnDespawn removes every handler and despawns the leaderboard, so spawn and despawn must
 * stay paired.
 */
using UnityEngine;

[AddComponentMenu( "" )]
public class ScreenQLeaderboards : PoolScreen
{
	/// <summary>
	/// Cached from the persistent screen spawned in OnScreenSpawn; every tab callback relies on it
	/// being set first.
	/// </summary>
	ScreenLeaderboard leaderboardScreen;	
	public MUIButton OverallButton;
	public MUIButton AdaptabilityButton;
	public MUIButton AttentionButton;
	public MUIButton AwarenessButton;
	public MUIButton IntentionButton;
	public MUIButton SynchronicityButton;
	public GameObject ScreenLeaderboardPrefab;
	
	public ScreenQLeaderboards()
	{
		depth = new Depth( Depth.DepthEnum.ScreenDepth );
	}

	public override void OnScreenSpawn()
	{
		OverallButton.clickCallback +=  OverallCallback;
		AdaptabilityButton.clickCallback += AdaptabilityCallback;	
		// A click on the Adaptability button while it is disabled opens the locked-content dialog
		// instead of switching tabs.
		AdaptabilityButton.disabledClickCallback	+= AdaptabilityDialogCallback;
		AttentionButton.clickCallback += AttentionCallback;
		AwarenessButton.clickCallback += AwarenessCallback;
		IntentionButton.clickCallback += IntentionCallback;
		SynchronicityButton.clickCallback += SynchronicityCallback;


		//disable transistion for spawn pre warm 
		AnimationClip tempAnimationClip = ScreenLeaderboardPrefab.GetComponent<ScreenLeaderboard>().transitionIn;
		ScreenLeaderboardPrefab.GetComponent<ScreenLeaderboard>().transitionIn = null;
		// The clip is changed on ScreenLeaderboardPrefab itself, so it is put back right after the
		// spawn; leaving it null would affect every later use of that prefab.
		PoolRef screenLeaderboard = ScreenStack.SpawnPersistentScreen<ScreenLeaderboard>();
		leaderboardScreen = screenLeaderboard.gameObject.GetComponent<ScreenLeaderboard>();
		//reenable the stupid transition.
		ScreenLeaderboardPrefab.GetComponent<ScreenLeaderboard>().transitionIn = tempAnimationClip;

		// This only highlights Overall; no data load is requested here.
		RadioButtonCallback( OverallButton );
	}

	public override void OnDespawn()
	{
		OverallButton.clickCallback -=  OverallCallback;
		AdaptabilityButton.clickCallback -= AdaptabilityCallback;	
		AdaptabilityButton.disabledClickCallback -= AdaptabilityDialogCallback;
		AttentionButton.clickCallback -= AttentionCallback;
		AwarenessButton.clickCallback -= AwarenessCallback;
		IntentionButton.clickCallback -= IntentionCallback;
		SynchronicityButton.clickCallback -= SynchronicityCallback;

		ScreenStack.DespawnPersistentScreen<ScreenLeaderboard>();
	}

	void OverallCallback()
	{
		RadioButtonCallback( OverallButton );
		leaderboardScreen.UpdateLeaderboardData((int)THINQGameID.Overall);
	}

	void AdaptabilityCallback()
	{		
		RadioButtonCallback( AdaptabilityButton );
		leaderboardScreen.UpdateLeaderboardData((int)THINQGameID.Adaptability);
	}

	void AttentionCallback()
	{
		RadioButtonCallback( AttentionButton );
		leaderboardScreen.UpdateLeaderboardData((int)THINQGameID.Attention);
	}

	void AwarenessCallback()
	{
		RadioButtonCallback( AwarenessButton );
		leaderboardScreen.UpdateLeaderboardData((int)THINQGameID.Awareness);
	}

	void IntentionCallback()
	{
		RadioButtonCallback( IntentionButton );
		leaderboardScreen.UpdateLeaderboardData((int)THINQGameID.Intention);
	}

	void SynchronicityCallback()
	{
		RadioButtonCallback( SynchronicityButton );
		leaderboardScreen.UpdateLeaderboardData((int)THINQGameID.Synchronicity);
	}

	/// <summary>
	/// Turns all six buttons off before turning the chosen one on, so exactly one stays
	/// highlighted.
	/// </summary>
	void RadioButtonCallback( MUIButton button )
	{
		OverallButton.SetOn( false );
		AdaptabilityButton.SetOn( false );
		AttentionButton.SetOn( false );
		AwarenessButton.SetOn( false );
		SynchronicityButton.SetOn( false );
		IntentionButton.SetOn( false );


		button.SetOn( true );
	}

	void AdaptabilityDialogCallback()
	{
		Dialog.DoDialog( GlobalDialogData.instance.AdaptabilityLocked);
	}

}
