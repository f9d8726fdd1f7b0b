/*
 * Competition sub menu: Play Now is enabled only when a competition is active and the player
 * passes the membership check, and a lock image shows whenever the button is disabled. A tap on
 * the disabled button opens a dialog chosen by which check failed, and the premium dialog chains
 * on to a sign-up offer. Play Now makes the competition's course current, then opens the terms
 * screen for an unregistered player or goes to the competition course. ScreenTopMenu refresh
 * events update the enabled state while the screen is up.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenCompetitionSubMenu : PoolScreen 
{
	public MUIButton LeaderboardButton;
	public MUIButton PlayNowButton;
	public MUIImage PlayNowLock;
	
	public ScreenCompetitionSubMenu()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}
	
	public override void OnScreenSpawn()
	{
		PlayNowButton.clickCallback += PlayNowCallback;
		LeaderboardButton.clickCallback += LeaderboardCallback;
		ScreenTopMenu.onRefreshCompetition += OnRefreshCompetition;
		
		bool compActive = GameManager.instance.CompetitionActive;
		bool memberLevelCheck = GameManager.instance.CompetitionMembershipLevelCheck;
		OnRefreshCompetition(compActive && memberLevelCheck);
		
		// Only one disabled-click handler is attached; when both checks fail, the finished dialog
		// takes priority.
		if(!compActive)
		{
			PlayNowButton.disabledClickCallback += CompetitionFinishedDialog;
		}
		else if(!memberLevelCheck)
		{
			PlayNowButton.disabledClickCallback += CompetitionPremiumLockedDialog;
		}
		
	}
	
	public override void OnDespawn()
	{
		PlayNowButton.clickCallback -= PlayNowCallback;
		LeaderboardButton.clickCallback -= LeaderboardCallback;
		ScreenTopMenu.onRefreshCompetition -= OnRefreshCompetition;
		
		// Removal repeats the spawn-time test on the current GameManager state, so it detaches the
		// handler added at spawn only when both flags still read as they did then.
		if(!GameManager.instance.CompetitionActive)
		{
			PlayNowButton.disabledClickCallback -= CompetitionFinishedDialog;
		}
		else if(!GameManager.instance.CompetitionMembershipLevelCheck)
		{
			PlayNowButton.disabledClickCallback -= CompetitionPremiumLockedDialog;
		}
	}
	
	void OnRefreshCompetition(bool competitionActive)
	{
		PlayNowButton.SetDisabled(!competitionActive);
		PlayNowLock.gameObject.SetActive(!competitionActive);
	}
	
	void CompetitionFinishedDialog()
	{
		//do a dialog box saying the competition is finished, please check back later. 
		Dialog.DoDialog(GlobalDialogData.instance.CompetitionFinished, null, null);
	}
	
	void CompetitionPremiumLockedDialog()
	{
		//do a dialog box saying you cannot play competition unless you are a premium member.
		Dialog.DoDialog(GlobalDialogData.instance.CompetitionPremiumLocked, null, PremiumLockedDialog);
	}
	
	/// <summary>
	/// Passed as the third argument of the premium-locked dialog, this handler opens a further
	/// dialog that passes SignMeUp in the same position.
	/// </summary>
	void PremiumLockedDialog()
	{
		Dialog.DoDialog(GlobalDialogData.instance.PremiumLocked, null, GameManager.instance.SignMeUp);
	}
	
	void PlayNowCallback()
	{
		GameManager.instance.currentCourseID = GameManager.instance.ClosestCompetition.courseID;	
		
		
		if(!GameManager.instance.ClosestCompetition.registered)
		{
			ScreenStack.SpawnPersistentScreen<ScreenCompetitionTerms>();
		}
		else
		{
			GameManager.instance.ChangeTopMenuSelection(GameManager.MenuState.CompetitionCourse);
		}	
	}
	
	void LeaderboardCallback()
	{
		GameManager.instance.ChangeTopMenuSelection(GameManager.MenuState.CompetitionLeaderboard);
	}
}
