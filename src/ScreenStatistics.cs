/*
 * Statistics screen that animates the player's experience total and, for each of the five games, a
 * QScore number and a slider bar; a small submenu class follows it. DoStats counts a game as
 * unlocked when its QScore progress is 5 or more. It then either starts the count-up and slide
 * coroutines, or parks the slider at its start with a lock shown and the graphics dimmed. All
 * animations share qScoreTimer as their duration. Sprinkle particles are cleared on spawn and
 * despawn, and each lock-dialog handler added on spawn is removed on despawn so a reused pooled
 * screen does not stack handlers.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class ScreenStatistics : PoolScreen
{

	/// <summary>
	/// Duration in seconds passed to every count-up and slide coroutine that DoStats starts.
	/// </summary>
	float qScoreTimer = 1.42f;
	public MUIImage AwarenessSlider;
	public MUIImage AttentionSlider;
	public MUIImage SynchronicitySlider;
	public MUIImage IntentionSlider;
	public MUIImage AdaptabilitySlider;

	public MUIText Experience;
	public MUIText AwarenessQScore;
	public MUIText AttentionQScore;
	public MUIText SynchronicityQScore;
	public MUIText IntentionQScore;
	public MUIText AdaptabilityQScore;

	public MUIImage AwarenessLock;
	public MUIImage AttentionLock;
	public MUIImage SynchronicityLock;
	public MUIImage IntentionLock;
	public MUIImage AdaptabilityLock;
	
	public MUIImage AwarenessTriangle;
	public MUIImage AttentionTriangle;
	public MUIImage SynchronicityTriangle;
	public MUIImage IntentionTriangle;
	public MUIImage AdaptabilityTriangle;
		
	
	public ParticleSystem AwarenessSprinkles;
	public ParticleSystem AttentionSprinkles;
	public ParticleSystem SynchronicitySprinkles;
	public ParticleSystem IntentionSprinkles;
	public ParticleSystem AdaptabilitySprinkles;

	public MUIButtonInvisible AwarenessDialogButton;
	public MUIButtonInvisible AttentionDialogButton;
	public MUIButtonInvisible SynchronicityDialogButton;
	public MUIButtonInvisible IntentionDialogButton;
	public MUIButtonInvisible AdaptabilityDialogButton;

	/// <summary>
	/// Full slider travel in local x: the bar would run from -2.65 to 3.28 at a QScore of 100.
	/// </summary>
	float sliderLength = 5.93f;

	public ScreenStatistics()
	{
		depth = new Depth( Depth.DepthEnum.ScreenDepth );
	}

	
	public override void OnScreenSpawn()
	{
		DoStats();
		
		//  design event for statistics screen analytic
		GA.API.Design.NewEvent( "Stats" );

		AwarenessSprinkles.Clear();
		AttentionSprinkles.Clear();
		SynchronicitySprinkles.Clear();
		IntentionSprinkles.Clear();
		AdaptabilitySprinkles.Clear();

		AwarenessDialogButton.clickCallback += LockedDialogCallback;
		AttentionDialogButton.clickCallback += LockedDialogCallback;
		SynchronicityDialogButton.clickCallback += LockedDialogCallback;
		IntentionDialogButton.clickCallback += LockedDialogCallback;
		AdaptabilityDialogButton.clickCallback += LockedDialogCallback;

	}

	public override void OnDespawn()
	{
		AwarenessSprinkles.Clear();
		AttentionSprinkles.Clear();
		SynchronicitySprinkles.Clear();
		IntentionSprinkles.Clear();
		AdaptabilitySprinkles.Clear();
		
		AwarenessDialogButton.clickCallback -= LockedDialogCallback;
		AttentionDialogButton.clickCallback -= LockedDialogCallback;
		SynchronicityDialogButton.clickCallback -= LockedDialogCallback;
		IntentionDialogButton.clickCallback -= LockedDialogCallback;
		AdaptabilityDialogButton.clickCallback -= LockedDialogCallback;
	}
	
	/// <summary>
	/// Counts from 0 toward max at a fixed rate and stops as soon as the shown value reaches score,
	/// so max sets the speed, not score. With time 1.42 and score 50, it stops after about 0.71
	/// seconds. Values under 100 show two decimals, and 100 and above show none. The last line
	/// writes the exact score, which also covers a first frame that already passes it.
	/// </summary>
	public IEnumerator CountyUpScoreCoolness( float time, float score, MUIText text, float max = 100f )
	{
		float dScore = 0f;
		float t = 0f;
		float m = 1f / time;
		
		string formattingString = "N2";
		
		while( t <= 1f )
		{		
			// t grows by the frame time divided by time, so it reaches 1 after time seconds;
			// Mathf.Lerp clamps t, so dScore never exceeds max.
			t += Time.deltaTime * m;
			dScore = Mathf.Lerp( 0f, max, t );
			
			if( dScore >= score )
			{										
				break;
			}
			formattingString = dScore < 100 ? "N2" : "N0";
			text.SetUnlocalizedText( dScore.ToString(formattingString) );
			yield return null;
		}
		
		formattingString = score < 100 ? "N2" : "N0";
		text.SetUnlocalizedText( score.ToString(formattingString) );
	}

	/// <summary>
	/// Unlike the QScore counter, this lerps straight to score, so it always takes about time
	/// seconds; an experience of 0 breaks out on the first pass. It then stops the audio source,
	/// which DoStats starts for experience of 500 or more, and writes the final value as an
	/// integer.
	/// </summary>
	public IEnumerator CountyUpExperience( float time, float score, MUIText text )
	{			
		float dScore = 0f;
		float t = 0f;
		float m = 1f / time;
		
		while( t <= 1f )
		{			
			t += Time.deltaTime * m;
			dScore = Mathf.Lerp( 0f, score, t );
			
			if( dScore >= score )
			{				
				break;
			}
			
			text.SetUnlocalizedText( ((int)dScore).ToString() );
			yield return null;
		}
		audio.Stop();
		
		text.SetUnlocalizedText( ((int)score).ToString() );	
	}

	/// <summary>
	/// Moves the slider right at the speed of a full-length run over time seconds and halts where
	/// the QScore puts it. A QScore of 40 gives 0.4 and a stop at -2.65 + 5.93 × 0.4 = -0.278.
	/// Sprinkles emit from the first moving frame until that stop is reached.
	/// </summary>
	public IEnumerator DoTheElectricSlide(Transform slider,THINQGameID gameID,float time,ParticleSystem sprinkles)
	{
		float positionPercentage = GameManager.instance.GetQScore(gameID) * 0.01f;
		
		Vector3 startPos = slider.localPosition;
		// The start x is forced to -2.65, the same value DoStats uses for locked bars; only y and
		// z come from the current position.
		startPos.x = -2.65f;
		Vector3 endPos = startPos;

		endPos.x += sliderLength;

		float cPos = startPos.x + (sliderLength * positionPercentage);

		float t = 0f;
		float m = 1f/time;
			
		slider.localPosition = startPos;
		sprinkles.Clear();
		yield return null;
		
		sprinkles.enableEmission = true;
	
		while( t <= 1f )
		{			
			t += Time.deltaTime * m;
			Vector3 p = Vector3.Lerp( startPos, endPos, t );
			
			if( p.x >= cPos )
			{
				// Snaps to the exact stop point, since the lerped x has usually overshot it by
				// part of a frame.
				p.x = startPos.x + (sliderLength * positionPercentage);
				slider.localPosition = p;
				sprinkles.enableEmission = false;
				break;
			}
			
			slider.localPosition = p;
			yield return null;
		}
	}
	/// <summary>
	/// For each of the five games, QScore progress of 5 or more counts as unlocked. The score text
	/// then appears, its count-up and slide coroutines start, the lock hides, and the triangle and
	/// slider get full alpha. Otherwise the slider resets to x = -2.65, the score text is hidden,
	/// the lock is shown and both images drop to 0.25 alpha. The experience counter runs in every
	/// case.
	/// </summary>
	public void DoStats()
	{
		float score = 0f;

		
		// The audio started here is stopped by CountyUpExperience when its count finishes.
		if(GameManager.instance.GetExperience() >= 500)
		{
			audio.Play();
		}
		
		StartCoroutine(CountyUpExperience( qScoreTimer,GameManager.instance.GetExperience(), Experience ));	
		
	

		if(GameManager.instance.GetQScoreProgress(THINQGameID.Adaptability) >= 5)
		{
			AdaptabilityQScore.gameObject.SetActive(true);
			score = GameManager.instance.GetQScore(THINQGameID.Adaptability);
			StartCoroutine(CountyUpScoreCoolness(qScoreTimer,score,AdaptabilityQScore));	
			StartCoroutine(DoTheElectricSlide(AdaptabilitySlider.transform,THINQGameID.Adaptability,qScoreTimer,AdaptabilitySprinkles));

			AdaptabilityLock.gameObject.SetActive(false);
			AdaptabilityTriangle.SetAlpha(1);
			AdaptabilitySlider.SetAlpha(1);
		}
		else
		{
			Vector3 startPos = AdaptabilitySlider.transform.localPosition;
			startPos.x = -2.65f;
			AdaptabilitySlider.transform.localPosition = startPos;
			AdaptabilityQScore.gameObject.SetActive(false);
			AdaptabilityLock.gameObject.SetActive(true);	

			AdaptabilityTriangle.SetAlpha(0.25f);
			AdaptabilitySlider.SetAlpha(0.25f);

		}

		if(GameManager.instance.GetQScoreProgress(THINQGameID.Awareness) >= 5)
		{
			AwarenessQScore.gameObject.SetActive(true);
			score = GameManager.instance.GetQScore(THINQGameID.Awareness);
			StartCoroutine(CountyUpScoreCoolness(qScoreTimer,score,AwarenessQScore));			
			StartCoroutine(DoTheElectricSlide(AwarenessSlider.transform,THINQGameID.Awareness,qScoreTimer,AwarenessSprinkles));

			AwarenessLock.gameObject.SetActive(false);
			AwarenessTriangle.SetAlpha(1);
			AwarenessSlider.SetAlpha(1);
		}
		else
		{
			Vector3 startPos = AwarenessSlider.transform.localPosition;
			startPos.x = -2.65f;
			AwarenessSlider.transform.localPosition = startPos;
			AwarenessQScore.gameObject.SetActive(false);
			AwarenessLock.gameObject.SetActive(true);	

			AwarenessTriangle.SetAlpha(0.25f);
			AwarenessSlider.SetAlpha(0.25f);
		}

		if(GameManager.instance.GetQScoreProgress(THINQGameID.Attention) >= 5)
		{
			AttentionQScore.gameObject.SetActive(true);
			score = GameManager.instance.GetQScore(THINQGameID.Attention);
			StartCoroutine(CountyUpScoreCoolness(qScoreTimer,score,AttentionQScore));
			StartCoroutine(DoTheElectricSlide(AttentionSlider.transform,THINQGameID.Attention,qScoreTimer,AttentionSprinkles));	

			AttentionLock.gameObject.SetActive(false);
			AttentionTriangle.SetAlpha(1);
			AttentionSlider.SetAlpha(1);
		}
		else
		{
			Vector3 startPos = AttentionSlider.transform.localPosition;
			startPos.x = -2.65f;
			AttentionSlider.transform.localPosition = startPos;
			AttentionQScore.gameObject.SetActive(false);
			AttentionLock.gameObject.SetActive(true);	

			AttentionTriangle.SetAlpha(0.25f);
			AttentionSlider.SetAlpha(0.25f);
		}

		if(GameManager.instance.GetQScoreProgress(THINQGameID.Intention) >= 5)
		{
			IntentionQScore.gameObject.SetActive(true);
			score = GameManager.instance.GetQScore(THINQGameID.Intention);
			StartCoroutine(CountyUpScoreCoolness(qScoreTimer,score,IntentionQScore));			
			StartCoroutine(DoTheElectricSlide(IntentionSlider.transform,THINQGameID.Intention,qScoreTimer,IntentionSprinkles));	

			IntentionLock.gameObject.SetActive(false);
			IntentionTriangle.SetAlpha(1);
			IntentionSlider.SetAlpha(1);
		}
		else
		{
			Vector3 startPos = IntentionSlider.transform.localPosition;
			startPos.x = -2.65f;
			IntentionSlider.transform.localPosition = startPos;
			IntentionQScore.gameObject.SetActive(false);
			IntentionLock.gameObject.SetActive(true);	

			IntentionTriangle.SetAlpha(0.25f);
			IntentionSlider.SetAlpha(0.25f);
		}

		if(GameManager.instance.GetQScoreProgress(THINQGameID.Synchronicity) >= 5)
		{
			SynchronicityQScore.gameObject.SetActive(true);
			score = GameManager.instance.GetQScore(THINQGameID.Synchronicity);
			StartCoroutine(CountyUpScoreCoolness(qScoreTimer,score,SynchronicityQScore));
			StartCoroutine(DoTheElectricSlide(SynchronicitySlider.transform,THINQGameID.Synchronicity,qScoreTimer,SynchronicitySprinkles));	

			SynchronicityLock.gameObject.SetActive(false);
			SynchronicityTriangle.SetAlpha(1);
			SynchronicitySlider.SetAlpha(1);
		}
		else
		{
			Vector3 startPos = SynchronicitySlider.transform.localPosition;
			startPos.x = -2.65f;
			SynchronicitySlider.transform.localPosition = startPos;
			SynchronicityQScore.gameObject.SetActive(false);
			SynchronicityLock.gameObject.SetActive(true);	

			SynchronicityTriangle.SetAlpha(0.25f);
			SynchronicitySlider.SetAlpha(0.25f);
		}

	}

	/// <summary>
	/// Shared by all five invisible lock buttons; each opens the same QScore-locked dialog.
	/// </summary>
	void LockedDialogCallback()
	{
		Dialog.DoDialog( GlobalDialogData.instance.QScoreLocked);
	}
}

/// <summary>
/// Submenu with two buttons that switch GameManager's top menu selection to the QScores page or the
/// leaderboards page.
/// </summary>
[AddComponentMenu("")]
public class ScreenStatisticsSubMenu : PoolScreen
{
	public MUIButton MyQScoresButton;
	public MUIImage MyQScoresLock;
	
	public MUIButton QLeaderboardsButton;
	

	public ScreenStatisticsSubMenu()
	{
		depth = new Depth( Depth.DepthEnum.ScreenDepth );
	}

	public override void OnScreenSpawn()
	{
		
		MyQScoresButton.clickCallback +=  MyQScoresCallback;
		QLeaderboardsButton.clickCallback += QLeaderboardsCallback;
	}	

	public override void OnDespawn()
	{
		MyQScoresButton.clickCallback -=  MyQScoresCallback;
		QLeaderboardsButton.clickCallback -= QLeaderboardsCallback;
		MyQScoresButton.disabledClickCallback -= PremiumLockedDialog;

	}

	/// <summary>
	/// Logs a locked-subscription click event and hands off to UpsightHelper's non-premium trigger.
	/// </summary>
	void PremiumLockedDialog()
	{
		GA.API.Design.NewEvent( "Subscription:ClickLocked" );
		UpsightHelper.instance.LockedNonPremiumTrigger();
	}

	void MyQScoresCallback()
	{			
		GameManager.instance.ChangeTopMenuSelection(GameManager.MenuState.MyQScores);
	}

	void QLeaderboardsCallback()
	{
		GameManager.instance.ChangeTopMenuSelection(GameManager.MenuState.QLeaderboards);
	}
}
