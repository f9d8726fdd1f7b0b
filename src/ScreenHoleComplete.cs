/*
 * Drives the dialog shown after a hole ends. On spawn it wires the menu, replay and next buttons
 * to GameManager, and grants and shows experience only for premium play outside demo and
 * competition. It asks ScreenStack for the per-game detail screen and chooses which navigation and
 * social button groups are visible. The per-game screens find this instance with FindObjectOfType
 * and call ShowRating and CountyUpHoleComplete on it. It subscribes to the tweet-succeeded event
 * on spawn and removes that handler on despawn, sends scores to the database, and advances a
 * nonpremium subscription reminder count.
 */
using UnityEngine;
using System;
using System.Collections;

[AddComponentMenu("")]
public class ScreenHoleComplete : PoolScreen{
	
	//Serialized members
	[SerializeField] MUIText holeCompleteText;
	[SerializeField] GameObject ratingParent;
	public MUIText proTip;
	[SerializeField] GameObject navButtonsAll;
	[SerializeField] GameObject navButtonsJustMenu;
	[SerializeField] GameObject navButtonsJustNext;
	[SerializeField] GameObject navButtonsNoNext;
	[SerializeField] GameObject navButtonsNoReplay;

	public MUIText xpText;
#region BRIRAZO

	[SerializeField] MUIButton[] menuButtons;
	[SerializeField] MUIButton[] replayButtons;
	[SerializeField] MUIButton[] nextButtons;
	
	//social stuff
	[SerializeField] MUIButton fbShare;
	[SerializeField] MUIButton fbChallenge;
	[SerializeField] MUIButton twShare;
	[SerializeField] MUIButton twChallenge;

	[SerializeField] GameObject shareParent;
	[SerializeField] GameObject challengeParent;

	[SerializeField] GameObject androidSuccessfulTweetText;
#endregion

	[RequireType(typeof(LocalizedStringEntry))] public ManagedEntryRef TextWalkthroughAwareness;
	[RequireType(typeof(LocalizedStringEntry))] public ManagedEntryRef TextWalkthroughAttention;

	// Use this for initialization
	public ScreenHoleComplete(){
		// Sits at dialog depth, unlike the Adaptability, Intention and Synchronicity detail
		// screens, which use screen depth.
		depth = new Depth(Depth.DepthEnum.Dialog);
	}
	
	/// <summary>
	/// Read from GameManager on each access, so the social callbacks below report the record that
	/// is current when the button is clicked, not when the screen spawned.
	/// </summary>
	public ThinQGameScoreRecord endGameResult
	{
		get{return GameManager.instance.currentGameScoreRecord;}
	}

	/// <summary>
	/// Opens the detail screen that matches the current game; a game id outside these five cases
	/// opens none.
	/// </summary>
	private void ShowScores(){
		switch (GameManager.instance.currentGame){
		case THINQGameID.Adaptability:
			ScreenStack.ChangeScreen<ScreenHoleCompleteAdaptability>(true,true);
			break;
		case THINQGameID.Attention:
			ScreenStack.ChangeScreen<ScreenHoleCompleteAttention>(true,true);
			break;
		case THINQGameID.Awareness:
			ScreenStack.ChangeScreen<ScreenHoleCompleteAwareness>(true,true);
			break;
		case THINQGameID.Intention:
			ScreenStack.ChangeScreen<ScreenHoleCompleteIntention>(true,true);
			break;
		case THINQGameID.Synchronicity:
			ScreenStack.ChangeScreen<ScreenHoleCompleteSynchronicity>(true,true);
			break;
		}
			
	}

	/// <summary>
	/// Plays the clip named by the rating followed by Trophy, e.g. a rating of 3 plays 3Trophy;
	/// only ratings 1 to 4 match, so 0, or 5 and above, play nothing.
	/// </summary>
	public void ShowRating(int rating){
		for (int i = 1; i < 5; i++){
			if (rating == i){
				ratingParent.animation.Play(i + "Trophy");
			}
		}
	}

	/// <summary>
	/// In walkthrough only Awareness and Attention get a fixed tip, and other games leave the text
	/// unchanged; every other mode draws a random tip for the current game.
	/// </summary>
	public void SetProTip()
	{
		if (GameManager.instance.currentGameMode == GameMode.Walkthrough)
		{
			if (GameManager.instance.currentGame == THINQGameID.Awareness)
				proTip.SetText(TextWalkthroughAwareness);
			else if (GameManager.instance.currentGame == THINQGameID.Attention)
				proTip.SetText(TextWalkthroughAttention);
		}
		else
			proTip.SetText(ThinQUtility.GetRandomProtip(GameManager.instance.currentGame));
	}

	/// <summary>
	/// Adds each frame's delta until three seconds have passed, then hides the notice that
	/// AcknowledgeSucceededTweet showed.
	/// </summary>
	IEnumerator TweetFeedback()
	{
		float timer = 0.0f;
		while (timer < 3.0f)
		{
			timer += Time.deltaTime;
			yield return null;
		}
		androidSuccessfulTweetText.SetActive(false);
	}

	/// <summary>
	/// Rewinds before playing so a second success restarts the animation from the beginning; each
	/// call starts its own hide coroutine.
	/// </summary>
	private void AcknowledgeSucceededTweet()
	{
		androidSuccessfulTweetText.SetActive(true);
		androidSuccessfulTweetText.animation.Rewind("TweetPosted");
		androidSuccessfulTweetText.animation.Play("TweetPosted");
		StartCoroutine(TweetFeedback());
	}

	/// <summary>
	/// Callbacks are assigned, not added, so repeated spawns of this pooled screen replace the
	/// earlier handlers instead of stacking them.
	/// </summary>
	public override void OnScreenSpawn(){
		foreach (MUIButton menuButton in menuButtons)
		{
			menuButton.clickCallback = () => ReturnToMainMenu();
		}
		foreach (MUIButton replayButton in replayButtons)
		{
			replayButton.clickCallback = () => RestartGame();
		}
		foreach (MUIButton nextButton in nextButtons)
		{
			// In walkthrough the next buttons lead back to the main menu instead of to the next
			// game.
			if (GameManager.instance.currentGameMode == GameMode.Walkthrough)
				nextButton.clickCallback = () => ReturnToMainMenu();
			else
				nextButton.clickCallback = () => NextGame();
		}
		if(GameManager.instance.currentGameMode != GameMode.Competition)
		{
			// Nonpremium, demo and competition play blank the XP text and stop its sound from
			// playing on awake.
			if(!GameManager.instance.NonpremiumAccount && GameManager.instance.currentGameMode!= GameMode.Demo )
			{
				int holesCompleted = GameManager.instance.CurrentModeFinishedCount();
				// The shown total is the mode experience for the finished count plus the flat
				// individual-game amount, e.g. 20 plus 10 shows 30; it is computed here on its
				// own, and the actual grants happen through the two GameManager calls below.
				int xpToAdd = XPValues.GetModeExperience(GameManager.instance.currentGameMode,holesCompleted);
				xpToAdd += (int)XPValues.individualGame;
				
				xpText.SetText(2074387969,xpToAdd.ToString());
				
				xpText.gameObject.audio.playOnAwake = true;
				GameManager.instance.GrantModeExperience();
				GameManager.instance.GrantExperience(ExperienceEvent.PlayedAGame);
			} else {
				xpText.SetUnlocalizedText(string.Empty);
				xpText.gameObject.audio.playOnAwake = false;
			}
		} else {
			xpText.SetUnlocalizedText(string.Empty);
			xpText.gameObject.audio.playOnAwake = false;
		}
		
		// Matched by the removal in OnDespawn; without that removal, each pooled respawn would add
		// another handler.
		OBROVIOSocialManager.instance.onTweetPostSucceeded += AcknowledgeSucceededTweet;
		
		ShowScores();
		SetProTip();

		// Walkthrough leaves the hole text as it is; other modes fill it with the current hole
		// number.
		if (GameManager.instance.currentGameMode == GameMode.Walkthrough)
		{
		}
		else
		{
			holeCompleteText.SetText(1417077364,GameManager.instance.currentGameHoleNumber.ToString());
		}

		bool canAdvance = GameManager.instance.CanNavigateForward;
		bool canReplay = GameManager.instance.CanReplay;

		// Walkthrough shows only the next group and asks GameManager for walkthrough leaders and
		// rank, using this hole's score.
		if (GameManager.instance.currentGameMode == GameMode.Walkthrough)
		{
			navButtonsJustNext.SetActive(true);
			navButtonsAll.SetActive(false);
			navButtonsNoNext.SetActive(false);
			navButtonsNoReplay.SetActive(false);
			navButtonsJustMenu.SetActive(false);
			float score = (float)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.GameScore);
			GameManager.instance.RequestWalkthroughGameLeadersAndRank(GameManager.instance.currentGame, score);
		}
		else
		{
			// Exactly one of the four groups is active for each combination of the two flags, e.g.
			// can advance but cannot replay shows only the no-replay group.
			navButtonsAll.SetActive(canAdvance && canReplay);
			navButtonsNoNext.SetActive(!canAdvance && canReplay);
			navButtonsNoReplay.SetActive(canAdvance && !canReplay);
			navButtonsJustMenu.SetActive(!canAdvance && !canReplay);
			navButtonsJustNext.SetActive(false);
		}
		StartCoroutine(NavButtonsPulse());
		
		//social buttons
		twShare.clickCallback = () => OBROVIOSocialManager.instance.TriggerSocialAction (OBROVIOSocialManager.SocialActionType.ShareTwitter, endGameResult.gameID, endGameResult.gameHoleNumber, endGameResult.score);
		fbShare.clickCallback = () => OBROVIOSocialManager.instance.TriggerSocialAction (OBROVIOSocialManager.SocialActionType.ShareFacebook, endGameResult.gameID, endGameResult.gameHoleNumber, endGameResult.score);
		twChallenge.clickCallback = () => OBROVIOSocialManager.instance.TriggerSocialAction (OBROVIOSocialManager.SocialActionType.ChallengeTwitter, endGameResult.gameID, endGameResult.gameHoleNumber, endGameResult.score);
		fbChallenge.clickCallback = () => OBROVIOSocialManager.instance.TriggerSocialAction (OBROVIOSocialManager.SocialActionType.ChallengeFacebook, endGameResult.gameID, endGameResult.gameHoleNumber, endGameResult.score);

		// Share and challenge groups are hidden in walkthrough and demo and shown in every other
		// mode.
		if (GameManager.instance.currentGameMode == GameMode.Walkthrough || GameManager.instance.currentGameMode == GameMode.Demo)
		{
			shareParent.SetActive(false);
			challengeParent.SetActive(false);
		}
		else
		{
			shareParent.SetActive(true);
			challengeParent.SetActive(true);
		}

		GameManager.instance.SendGameScoresToDB();
		// Started with no callback, so it only updates the reminder count and then waits for
		// UpsightHelper to finish.
		StartCoroutine(SubscriptionCheck(null));
	}

	/// <summary>
	/// After ten seconds it pulses the menu buttons, then the replay buttons, then the next
	/// buttons, 0.1 s apart, so the groups pulse one after another.
	/// </summary>
	IEnumerator NavButtonsPulse()
	{
		yield return new WaitForSeconds(10.0f);

		foreach (MUIButton menuButton in menuButtons)
		{
			menuButton.animation.Play("NavButton_Pulse");
		}

		yield return new WaitForSeconds(0.1f);
		
		foreach (MUIButton replayButton in replayButtons)
		{
			replayButton.animation.Play("NavButton_Pulse");
		}

		yield return new WaitForSeconds(0.1f);
		
		foreach (MUIButton nextButton in nextButtons)
		{
			nextButton.animation.Play("NavButton_Pulse");
		}
	}


	/// <summary>
	/// Waits 1.67 s, then steps the counter every frame once 0.005 s have passed, in steps of 1.11,
	/// then 0.11, then 0.01 as it nears the score. The step can pass the score, e.g. 2.00 goes 1.11
	/// then 2.22, and the final text shows the score. A score of 0 or below never
	/// ends above zero.
	/// </summary>
	public IEnumerator CountyUpHoleComplete(float score, MUIText text, string finalFormattingString = "N2"){
		
		yield return new WaitForSeconds(1.67f);
		
		float counter = 0.0f;
		
		float countUpTimer = 0.0f;
		
		//display decimals only if under 100
		string formattingString = (score >= 100)? "N0" : "N2";
		
		// Each step that passes the score ends the loop through this condition; a counter exactly
		// equal to the score reaches the break below instead.
		while(counter <= score){
			countUpTimer += Time.deltaTime;
			if (countUpTimer >= 0.005f){
				countUpTimer = 0.0f;
				// The format follows the counter, not the score, so a score of 250 still shows two
				// decimals until the counter passes 100; the value chosen before the loop is
				// always replaced before it is used.
				formattingString = (counter < 100)? "N2" : "N0"; //<-- check if we need decimals
				
				if((score - counter) >= 1){
					counter += (1.0f + 0.11f); //<-- a bit more than 1.0f to make sure we reach 1
				} else if ((score - counter) >= 0.1) {
					counter += (0.1f + 0.01f); //<-- a bit more than 0.1f to make sure we reach 0.1f
				} else if ((score - counter) > 0){
					counter += 0.01f;
				} else {
					break;
				}
				
				text.SetUnlocalizedText(counter.ToString(formattingString));
			}
			yield return null;
		}

		// N2 unless the caller passes another format; Adaptability passes N0.
		text.SetUnlocalizedText(score.ToString(finalFormattingString));
	}

	public void ReturnToMainMenu(){
		GameManager.instance.ReturnToMainMenu();
	}


	public void RestartGame(){
		GameManager.instance.RestartGame();
	}

	public void NextGame(){
		GameManager.instance.NextGame();
	}
	
	/// <summary>
	/// Counts nonpremium games and reminds when the next game would reach the frequency. With a
	/// frequency of 5, stored counts 0 to 3 become 1 to 4, and at 4 the reminder fires and the
	/// count resets to 0, so every fifth game reminds. It then waits for UpsightHelper to stop
	/// working before the optional callback.
	/// </summary>
	private IEnumerator SubscriptionCheck(Action callback)
	{
		if (GameManager.instance.NonpremiumAccount)
		{
			int tempCount = GameSaveableData.instance.nonpremiumGameCount;
			if (tempCount + 1 >= GameManager.instance.subscriptionReminderFrequency)
			{
				GameManager.instance.RemindNonpremiumAboutSubscription();
				GameSaveableData.instance.nonpremiumGameCount = 0;
			}
			else
			{
				tempCount++;
				GameSaveableData.instance.nonpremiumGameCount = tempCount;
			}
		}
	
		while (UpsightHelper.instance.Working)
			yield return null;

		if (callback != null)
			callback();
	}
	
	public override void OnDespawn(){
		OBROVIOSocialManager.instance.onTweetPostSucceeded -= AcknowledgeSucceededTweet;
	}

}
