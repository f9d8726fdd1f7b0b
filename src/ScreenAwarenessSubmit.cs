using System.Collections;
using UnityEngine;

/// <summary>
/// The Awareness game's screen: the submit button, the countdown and prompt texts, the flag
/// wheel's prompt, the distraction speech bubbles and the score of each placed flag.
/// </summary>
[AddComponentMenu("")]
public class ScreenAwarenessSubmit : PoolScreen
{
	/// <summary>
	/// The screen last spawned. It stays set after a despawn, like ScreenGameHUD.instance.
	/// </summary>
	public static ScreenAwarenessSubmit instance { get; private set; }

	public MUIButton submitButton;

	// --- Centre text for the countdown and prompts
	public MUIText FeedbackText;

	// --- The flag wheel's prompt
	public MUIText FlagWheelText;

	// --- Speech bubbles of the distractions
	public GameObject leftBubble;
	public MUIText FeedbackTextLowerLeft;
	public GameObject rightBubble;
	public MUIText FeedbackTextLowerRight;
	public GameObject upperBubble;
	public MUIText FeedbackTextUpperCenter;

	/// <summary>
	/// One text for each answer flag's score (four at most).
	/// </summary>
	public MUIText[] FlagScoreTexts;

	/// <summary>
	/// The bottom edge of the play area, above the submit button, and its middle.
	/// </summary>
	public Transform playableAreaBottomTransform;
	public Transform playableAreaMiddleTransform;

	// --- Countdown
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textReadyIn;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textThree;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textTwo;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textOne;

	// --- Prompts
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textPlaceFlags;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textPlaceFlag;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textWindSpeed;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textFlagSize;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textFlagColor;

	// --- Distraction bubbles
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textDaPlane;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textFORE;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textFore;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textFiveIron;

	public ScreenAwarenessSubmit()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	/// <summary>
	/// Everything starts hidden; the game manager and the engine show what their state needs.
	/// </summary>
	public override void OnScreenSpawn()
	{
		instance = this;
		submitButton.clickCallback += OnSubmit;

		SubmitButtonToggle(false);
		SetFlagWheelText(false);
		HideTextBubble();
		FeedbackText.gameObject.SetActive(false);
		foreach (MUIText scoreText in FlagScoreTexts)
		{
			scoreText.gameObject.SetActive(false);
		}
	}

	public override void OnDespawn()
	{
		submitButton.clickCallback -= OnSubmit;
	}

	/// <summary>
	/// The engine ignores the submit until every answer flag is placed; the button stays only
	/// while answers can still be submitted.
	/// </summary>
	private void OnSubmit()
	{
		AwarenessEngine engine = FindObjectOfType<AwarenessEngine>();
		engine.Submit();
		SubmitButtonToggle(engine.ShowSubmitAnswerButton);
	}

	public void SubmitButtonToggle(bool show)
	{
		submitButton.gameObject.SetActive(show);
	}

	public void SetFlagWheelText(bool show)
	{
		FlagWheelText.gameObject.SetActive(show);
	}

	public void SetFlagWheelText(ManagedEntryRef flagWheelText)
	{
		FlagWheelText.SetText(flagWheelText);
	}

	public void HideTextBubble()
	{
		leftBubble.SetActive(false);
		FeedbackTextLowerLeft.gameObject.SetActive(false);
		rightBubble.SetActive(false);
		FeedbackTextLowerRight.gameObject.SetActive(false);
		upperBubble.SetActive(false);
		FeedbackTextUpperCenter.gameObject.SetActive(false);
	}

	/// <summary>
	/// Pausing hides the button, the wheel prompt and the bubbles; on resume the game manager
	/// shows again what its state needs.
	/// </summary>
	public void Pause(bool gamePaused)
	{
		if (gamePaused)
		{
			SubmitButtonToggle(false);
			SetFlagWheelText(false);
			HideTextBubble();
		}
	}

	/// <summary>
	/// Shows the text until its animation ends, then hides it; a text without an Animation stays
	/// up for one second.
	/// </summary>
	public IEnumerator DoFeedbackTextBetter(ManagedEntryRef feedbackText, string anim)
	{
		FeedbackText.SetText(feedbackText);
		FeedbackText.gameObject.SetActive(true);

		if (FeedbackText.animation != null)
		{
			FeedbackText.animation.Play(anim);
			while (FeedbackText.animation.isPlaying)
			{
				yield return null;
			}
		}
		else
		{
			yield return new WaitForSeconds(1.0f);
		}

		FeedbackText.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows every flag's score at once at its screen position (flagPositions are screen points),
	/// keeps them up for three seconds, then hides them.
	/// </summary>
	public IEnumerator DoAllScoreFeedback(Vector3[] flagPositions, int[] flagScores)
	{
		int count = Mathf.Min(flagScores.Length, FlagScoreTexts.Length);
		for (int i = 0; i < count; i++)
		{
			Vector3 textPos = MUISystem.instance.camera.ScreenToWorldPoint(flagPositions[i]);
			textPos.z = FlagScoreTexts[i].transform.position.z;
			FlagScoreTexts[i].transform.position = textPos;
			FlagScoreTexts[i].SetUnlocalizedText(flagScores[i].ToString());
			FlagScoreTexts[i].gameObject.SetActive(true);
		}

		yield return new WaitForSeconds(3.0f);

		for (int i = 0; i < count; i++)
		{
			FlagScoreTexts[i].gameObject.SetActive(false);
		}
	}
}
