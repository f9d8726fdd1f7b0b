/*
 * Runs the main top menu: five mode buttons ask GameManager to change menu state, the player name
 * is shown, the Address Weakness and daily training buttons are gated, and a competition countdown
 * is kept up to date. OnScreenSpawn attaches the handlers and calls RefreshCompetition, which
 * reads GameManager's competition flag and closest competition, broadcasts the flag through the
 * static onRefreshCompetition event and decides whether the countdown runs. PoolUpdate then
 * redraws the countdown each time the wall-clock second changes and calls RefreshCompetition again
 * once the time has run out. OnDespawn removes every handler that spawn may have attached.
 */
using System;
using OBROVIO.Common;
using UnityEngine;

[AddComponentMenu("")]
public class ScreenTopMenu : PoolScreen
{
	/// <summary>
	/// The event is static, so subscribers hear the refresh from any instance; they receive whether
	/// a competition is currently active.
	/// </summary>
	public delegate void RefreshCompetitionAction(bool competitionActive);
	public static event RefreshCompetitionAction onRefreshCompetition;

	public MUIButton ButtonTraining;
	public MUIButton ButtonFreestyle;
	public MUIButton ButtonAddressWeakness;
	public MUIButton ButtonCompetition;
	public MUIImage CompetitionHighlight;
	public MUIButton ButtonStatistics;
	public MUIImage QuestionMark;
	public MUIImage LockDT;
	public MUIImage LockAW;
	public MUIImage TrainingLogo;
	public GameObject TimeRemainingParent;
	public MUIText TextTimeRemaining;
	public MUITextureAsset TextureDailyTrainingLogo;
	public MUITextureAsset TextureCheckmark;
	public MUIText PlayerName;

	private CompetitionDetails currentCompetitionDetails;
	/// <summary>
	/// startTime and endTime are copied from the closest competition only when one is active;
	/// otherwise they keep MinValue or the previous competition's values.
	/// </summary>
	private DateTime startTime = DateTime.MinValue;
	private DateTime endTime = DateTime.MinValue;
	/// <summary>
	/// Holds the last UTC second that was drawn; -1 never equals DateTime.Second (0 to 59), so the
	/// first update after the timer starts always draws.
	/// </summary>
	private int previousSecond = -1;

	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef TimeRemainingDaysString;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef TimeRemainingHoursMinutesString;

	private TimeSpan remainingTime;
	
	/// <summary>
	/// Gates PoolUpdate; RefreshCompetition sets it true only while now lies strictly between
	/// startTime and endTime.
	/// </summary>
	private bool updateCompetitionTimer;

	public ScreenTopMenu()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public void DoRefreshCompetition(bool competitionActive)
	{
		// Invoking an event that has no subscribers throws NullReferenceException, hence the
		// check.
		if (onRefreshCompetition != null)
		{
			onRefreshCompetition(competitionActive);
		}
	}

	public override void OnScreenSpawn()
	{
		bool nonpremiumAccount = GameManager.instance.NonpremiumAccount;
		
		// Every += here has a matching -= in OnDespawn; if the same instance were spawned again
		// without it, each click would run the handler once per spawn.
		ButtonTraining.clickCallback += ButtonTrainingCallback;
		ButtonFreestyle.clickCallback += ButtonFreestyleCallback;
		ButtonAddressWeakness.clickCallback += ButtonAddressWeaknessCallback;
		ButtonCompetition.clickCallback += ButtonCompetitionCallback;
		ButtonStatistics.clickCallback += ButtonStatisticsCallback;

		PlayerName.SetUnlocalizedText(GameManager.instance.playerName);

		RefreshCompetition();

		// While Address Weakness is locked, the button is disabled and a question mark is shown.
		ButtonAddressWeakness.SetDisabled(!GameManager.instance.QHandicapUnlocked);
		QuestionMark.gameObject.SetActive(!GameManager.instance.QHandicapUnlocked);

		ButtonAddressWeakness.SetDisabled(!GameManager.instance.QHandicapUnlocked);
		QuestionMark.gameObject.SetActive(!GameManager.instance.QHandicapUnlocked);

		// Only a locked button gets the disabled-click handler that explains the lock. OnDespawn
		// removes it either way, and removing a delegate that was never added does nothing.
		if (!GameManager.instance.QHandicapUnlocked)
		{
			ButtonAddressWeakness.disabledClickCallback += ButtonAddressWeaknessDialogCallback;
		}

		// Completed training swaps the logo for a checkmark and sends clicks on the now-disabled
		// button to the completion screen. The else branch resets texture, colour and enabled
		// state, so the outcome follows only today's flag.
		if (GameSaveableData.instance.HasFinishedDailyTraining())
		{
			// The player has completed their daily training today
			TrainingLogo.SetImageTexture(TextureCheckmark);
			ButtonTraining.SetDisabled(true);
			ButtonTraining.disabledClickCallback += DailyTrainingCompleteDialog;
		}
		else
		{
			TrainingLogo.SetImageTexture(TextureDailyTrainingLogo);
			TrainingLogo.SetColor(Color.white);
			ButtonTraining.SetDisabled(false);
		}

		// Both lock images are hidden on every spawn, whatever the account or unlock state.
		LockDT.gameObject.SetActive(false);
		LockAW.gameObject.SetActive(false);
	}

	public override void OnDespawn()
	{
		ButtonTraining.clickCallback -= ButtonTrainingCallback;
		ButtonFreestyle.clickCallback -= ButtonFreestyleCallback;
		ButtonAddressWeakness.clickCallback -= ButtonAddressWeaknessCallback;
		ButtonCompetition.clickCallback -= ButtonCompetitionCallback;
		ButtonStatistics.clickCallback -= ButtonStatisticsCallback;
		ButtonTraining.disabledClickCallback -= DailyTrainingCompleteDialog;
		ButtonAddressWeakness.disabledClickCallback -= ButtonAddressWeaknessDialogCallback;
	}
	
	/// <summary>
	/// ClosestCompetition is read in every case but dereferenced only when competitionActive is
	/// true, so an active competition needs a non-null ClosestCompetition.
	/// </summary>
	private void RefreshCompetition()
	{
		bool competitionActive = GameManager.instance.CompetitionActive;
		TimeRemainingParent.SetActive(competitionActive);
		CompetitionHighlight.gameObject.SetActive(competitionActive);

		DoRefreshCompetition(competitionActive);
		
		currentCompetitionDetails = GameManager.instance.ClosestCompetition;
		// Reset first, so an inactive competition, or one not yet started or already ended, leaves
		// the countdown stopped.
		updateCompetitionTimer = false;
		
		if (competitionActive)
		{
			startTime = currentCompetitionDetails.startDate;
			endTime = currentCompetitionDetails.endDate;
			
			// Example: a start an hour ago and an end in two days give true; a start in the future
			// gives false, and PoolUpdate then leaves the label alone.
			updateCompetitionTimer = (startTime < DateTime.UtcNow && endTime > DateTime.UtcNow);
		}
	}

	public override void PoolUpdate()
	{
		if (updateCompetitionTimer)
		{
			// Throttles label updates to once per change of the wall-clock second instead of once
			// per frame.
			if (previousSecond != DateTime.UtcNow.Second)
			{
				previousSecond = DateTime.UtcNow.Second;
				remainingTime = endTime.Subtract(DateTime.UtcNow);
				// With a day or more left, only whole days are shown; for example, 2 days 5 hours
				// gives "2". With less than a day but at least an hour left, hours and minutes are
				// shown; for example, 3 h 7 min gives "03" and "07".
				if (remainingTime.Days > 0)
				{
					TextTimeRemaining.SetColor(Color.white);
					TextTimeRemaining.SetText(TimeRemainingDaysString, remainingTime.Days.ToString());
				}
				else if (remainingTime.Hours > 0)
				{
					TextTimeRemaining.SetColor(Color.white);
					TextTimeRemaining.SetText(TimeRemainingHoursMinutesString, remainingTime.Hours.ToString("D2"), remainingTime.Minutes.ToString("D2"));
				}
				else if (remainingTime.Seconds >= 0)
				{
					// With under an hour left, the same string takes minutes and seconds in red;
					// for example, 4 min 9 s gives "04" and "09".
					TextTimeRemaining.SetColor(Color.red);
					TextTimeRemaining.SetText(TimeRemainingHoursMinutesString, remainingTime.Minutes.ToString("D2"), remainingTime.Seconds.ToString("D2"));

					// Once time has run out, RefreshCompetition re-reads the competition; endTime
					// is no longer in the future, so the timer stops unless GameManager now
					// reports a later competition.
					if (remainingTime.TotalSeconds <= 0d)
					{
						RefreshCompetition();
					}
				}
			}
		}
	}

	/// <summary>
	/// Each mode button only asks GameManager to switch the top menu to its own MenuState.
	/// </summary>
	public void ButtonTrainingCallback()
	{
		GameManager.instance.ChangeTopMenuSelection(GameManager.MenuState.Training);
	}
	
	public void ButtonFreestyleCallback()
	{
		GameManager.instance.ChangeTopMenuSelection(GameManager.MenuState.Freestyle);
	}

	public void ButtonAddressWeaknessCallback()
	{
		GameManager.instance.ChangeTopMenuSelection(GameManager.MenuState.AddressWeakness);
	}

	public void ButtonCompetitionCallback()
	{
		GameManager.instance.ChangeTopMenuSelection(GameManager.MenuState.Competition);
	}

	public void ButtonStatisticsCallback()
	{
		GameManager.instance.ChangeTopMenuSelection(GameManager.MenuState.Statistics);
	}

	/// <summary>
	/// Runs on clicks of the disabled Address Weakness button: it shows the locked dialog and logs
	/// an analytics design event.
	/// </summary>
	public void ButtonAddressWeaknessDialogCallback()
	{
		Dialog.DoDialog(GlobalDialogData.instance.AddressWeaknessLocked);
		GA.API.Design.NewEvent("Info:AddressWeakness");
	}

	private void PremiumLockedDialog()
	{
		GA.API.Design.NewEvent("Subscription:ClickLocked");
		
		UpsightHelper.instance.LockedNonPremiumTrigger();
	}

	/// <summary>
	/// Runs on clicks of the disabled training button once today's training is done.
	/// </summary>
	private void DailyTrainingCompleteDialog()
	{
		ScreenStack.SpawnPersistentScreen<ScreenDailyTrainingComplete>();
	}
}
