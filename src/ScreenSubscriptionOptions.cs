/*
 * Subscription options dialog showing monthly and yearly prices from SubscriptionManager. When
 * opened in the HoleComplete state, it swaps the normal cancel button for a reminder-cancel one.
 * Cancelling, choosing a plan, or GameManager's onCloseDialog event all end in
 * DespawnSubscriptionOptions, which clears the dialog flag set on spawn.
 */
using UnityEngine;

[AddComponentMenu( "" )]
public class ScreenSubscriptionOptions : PoolScreen
{

	public MUIButton CancelButton;
	[SerializeField]
	MUIButton ReminderCancelButton;
	public MUIButton MonthlyButton;
	public MUIButton YearlyButton;
	public MUIText MonthlyAmount;
	public MUIText YearlyAmount;

	public ScreenSubscriptionOptions()
	{
		depth = new Depth( Depth.DepthEnum.ScreenDepth );
	}

	public override void OnScreenSpawn()
	{
		GameManager.instance.dialogActive = true;
		CancelButton.clickCallback += CancelCallback;
		ReminderCancelButton.clickCallback += CancelCallback;
		MonthlyButton.clickCallback += MonthlyButtonCallback;
		YearlyButton.clickCallback += YearlyButtonCallback;
		GameManager.instance.onCloseDialog += CancelCallback;

		MonthlyAmount.SetUnlocalizedText( SubscriptionManager.instance.monthlySubAmountString );
		YearlyAmount.SetUnlocalizedText( SubscriptionManager.instance.yearlySubAmountString );
		
		// True only in HoleComplete, and exactly one of the two cancel buttons is then shown.
		bool hasReminderCancel = GameManager.instance.CurrentState == GameManager.GameState.HoleComplete ? true : false;

		CancelButton.gameObject.SetActive( !hasReminderCancel );
		ReminderCancelButton.gameObject.SetActive( hasReminderCancel );
	}

	void DespawnSubscriptionOptions()
	{
		ScreenStack.DespawnPersistentScreen<ScreenSubscriptionOptions>();
		GameManager.instance.dialogActive = false;
	}

	/// <summary>
	/// Outside HoleComplete, cancelling also queues a return to the menu. In HoleComplete the
	/// player stays where they are and only the reminder button is hidden.
	/// </summary>
	void CancelCallback()
	{
		if ( GameManager.instance.CurrentState != GameManager.GameState.HoleComplete )
		{
			GameManager.instance.SetNextStateToMenu();
		}
		else
		{
			ReminderCancelButton.gameObject.SetActive( false );
		}
		
		DespawnSubscriptionOptions();
	}

	public override void OnDespawn()
	{
		CancelButton.clickCallback -= CancelCallback;
		ReminderCancelButton.clickCallback -= CancelCallback;
		MonthlyButton.clickCallback -= MonthlyButtonCallback;
		YearlyButton.clickCallback -= YearlyButtonCallback;
		GameManager.instance.onCloseDialog -= CancelCallback;
	}

	void MonthlyButtonCallback()
	{			
		// Logs the analytics event, starts the one-month purchase, then closes the dialog in the
		// same call.
		GA.API.Design.NewEvent( "Subscription:ClickiOSMonthly" );
		SubscriptionManager.instance.PurchaseMembership( SubscriptionType.OneMonthMembership );
		DespawnSubscriptionOptions();
	}

	void YearlyButtonCallback()
	{			
		GA.API.Design.NewEvent( "Subscription:ClickiOSYearly" );		
		SubscriptionManager.instance.PurchaseMembership( SubscriptionType.OneYearMembership );
		DespawnSubscriptionOptions();
	}

}
