using System.Collections;
using UnityEngine;

/// <summary>
/// The in-game HUD: the shot feedback text the game managers show after each shot, the pause
/// button, and the localized names of the games and feedbacks.
/// </summary>
[AddComponentMenu("")]
public class ScreenGameHUD : PoolScreen
{
	/// <summary>
	/// The HUD last spawned. It stays set after a despawn, so the pooled HUD's references can still
	/// be read (ScreenInGameMenu reads the game names while the HUD is off).
	/// </summary>
	public static ScreenGameHUD instance { get; private set; }

	public MUIText FeedbackText;

	public MUIButton pauseButton;

	/// <summary>
	/// The top edge of the play area, below the HUD.
	/// </summary>
	public Transform playableAreaTopTransform;

	// --- Game names
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textAwareness;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textAttention;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textSynchronicity;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textIntention;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textAdaptability;

	// --- Shot feedback
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textSuperShot;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textGreatShot;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textGoodShot;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textFairShot;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textPoorShot;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textGimme;

	// --- Putt feedback
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textGreatPutt;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textLongPutt;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textShortPutt;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textStubPutt;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textOffTheGreen;

	public ScreenGameHUD()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn()
	{
		instance = this;
		FeedbackText.gameObject.SetActive(false);
		pauseButton.clickCallback += OnPause;
	}

	public override void OnDespawn()
	{
		pauseButton.clickCallback -= OnPause;
	}

	private void OnPause()
	{
		GameManager.instance.PauseGame();
	}

	/// <summary>
	/// Shows the text until its animation (the named one, else the default) ends, then hides it; a
	/// text without an Animation stays up for one second. playSound plays the text's own sound, for
	/// callers that play no sound of their own.
	/// </summary>
	public IEnumerator DoFeedbackTextBetter(ManagedEntryRef feedbackText, string anim = null, bool playSound = true)
	{
		FeedbackText.SetText(feedbackText);
		FeedbackText.gameObject.SetActive(true);

		if (playSound && FeedbackText.audio != null)
		{
			FeedbackText.audio.Play();
		}

		if (FeedbackText.animation != null)
		{
			if (anim != null)
			{
				FeedbackText.animation.Play(anim);
			}
			else
			{
				FeedbackText.animation.Play();
			}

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
}
