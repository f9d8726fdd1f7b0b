/*
 * Competition terms screen, opened as a persistent screen: Play Now stays disabled until a tap on
 * the invisible accept area toggles the checkbox on. Play Now drops the first two characters of
 * the closest competition's course ID, parses the rest as a number and registers the player with
 * the server. On success it records the registration in GameManager, switches to the competition
 * course and closes this screen; on error it shows a dialog and turns the buttons back on. Any
 * competition refresh while the screen is open shows the finished dialog and closes it.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenCompetitionTerms : PoolScreen 
{
	public MUIButtonInvisible ButtonInvisibleAccept;
	public MUIButton ButtonPrizes;
	public MUIButton ButtonAcceptCheckbox;
	public MUIButton ButtonCancel;
	public MUIButton ButtonPlayNow;
	
	public Color activeOKColor;
	
	bool hasAccepted = false;
	
	public string competitionCourse = string.Empty;
	
	public ScreenCompetitionTerms()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}
	
	public override void OnScreenSpawn()
	{
		ButtonInvisibleAccept.clickCallback += ButtonInvisibleAcceptCallback;
		ButtonPrizes.clickCallback += ButtonPrizesCallback;
		ButtonCancel.clickCallback += ButtonCancelCallback;
		ButtonPlayNow.clickCallback += ButtonPlayNowCallback;
		ButtonPlayNow.disabledClickCallback += ButtonPlayNowDisabledCallback;
		ScreenTopMenu.onRefreshCompetition += OnRefreshCompetition;
		
		competitionCourse = string.Empty;
	}
	
	public override void OnDespawn()
	{
		hasAccepted = false;
		// Resetting here means each new spawn starts with the box unchecked and Play Now disabled.
		SetAccept(false);
		ButtonInvisibleAccept.clickCallback -= ButtonInvisibleAcceptCallback;
		ButtonPrizes.clickCallback -= ButtonPrizesCallback;
		ButtonCancel.clickCallback -= ButtonCancelCallback;
		ButtonPlayNow.clickCallback -= ButtonPlayNowCallback;
		ButtonPlayNow.disabledClickCallback -= ButtonPlayNowDisabledCallback;
		ScreenTopMenu.onRefreshCompetition -= OnRefreshCompetition;
		
		competitionCourse = string.Empty;
	}
	
	void OnRefreshCompetition(bool competitionActive)
	{
		//if competition registration changes
		Dialog.DoDialog(GlobalDialogData.instance.CompetitionFinished, null, null);
		ScreenStack.DespawnPersistentScreen<ScreenCompetitionTerms>();
	}
	
	void ButtonInvisibleAcceptCallback()
	{
		hasAccepted = !hasAccepted;
		SetAccept(hasAccepted);	
	}
	
	void SetAccept(bool accept)
	{
		ButtonAcceptCheckbox.SetOn(accept);	
		ButtonPlayNow.SetDisabled(!accept);
		// When accepted, the Play button is tinted with activeOKColor; when not, it returns to
		// white.
		ButtonPlayNow.muiimage.SetColor(accept ? activeOKColor : Color.white);
	}
	
	void ButtonPrizesCallback()
	{
		if(GameManager.instance.CompetitionActive)
		{
			Application.OpenURL(GameManager.instance.ClosestCompetition.termsURL);
		}
	}
	
	void ButtonCancelCallback()
	{
		ScreenStack.DespawnPersistentScreen<ScreenCompetitionTerms>();
	}
	
	void ButtonPlayNowCallback()
	{
		// Turning off both button components keeps further Play or Cancel taps out while the
		// request is pending; ErrorCallback turns them back on.
		ButtonPlayNow.enabled = false;
		ButtonCancel.enabled = false;
		
		// Kept in a field so SuccessCallback registers the same ID that was sent.
		competitionCourse = GameManager.instance.ClosestCompetition.courseID;
		
		if(!string.IsNullOrEmpty(competitionCourse))
		{
			int courseID = 0;
			// The ID needs at least two characters. An ID such as "AB12" gives "12" and courseID
			// 12, while a rest that is not a number, such as "AB1x", fails TryParse and takes the
			// error path.
			string courseNumber = competitionCourse.Substring(2);
			if(int.TryParse(courseNumber, out courseID))
			{
				new ServerDataHandler(this)
				{
					successCallback = SuccessCallback,
					errorCallback = ErrorCallback
				}.RegisterForCompetition(GameManager.instance.playerID, courseID);
			}
			else
			{
				ErrorCallback("No Competition Identifier");	
			}
		}	
	}
	
	void ButtonPlayNowDisabledCallback()
	{
		Dialog.DoDialog(GlobalDialogData.instance.CompetiitonTermsMustAccept, null, null);
	}
	
	void ErrorCallback(string error)
	{
		Dialog.DoDialog(GlobalDialogData.instance.AnErrorOccurred, null, null);
		ButtonPlayNow.enabled = true;
		ButtonCancel.enabled = true;
	}
	
	void SuccessCallback()
	{
		GameManager.instance.RegisterForCompetition(competitionCourse);
		GameManager.instance.ChangeTopMenuSelection(GameManager.MenuState.CompetitionCourse);
		ScreenStack.DespawnPersistentScreen<ScreenCompetitionTerms>();
	}
}
