/*
 * Drives the in-game HUD for the adaptability game: it subscribes to the AdaptabilityGameManager's
 * timer, penalty and bonus events on spawn and turns them into a timer bar, pulsing edge glows,
 * floating "+n"/"-n" text that follows the ball, and bonus, penalty and score counters. Most
 * visual changes run as coroutines that share the fadeBreak, timeIsRunningOut and arrowFade flags,
 * so starting one effect can cut short or block another. Other game code calls the public methods
 * directly: Pause, ShowArrow, ShowObstructionHUD, and ReadyCountdownAnim, which must be run as a
 * coroutine.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("")]
public class ScreenAdaptabilityHUD : PoolScreen
{
	private AdaptabilityGameManager adaptabilityGameManager;

	[SerializeField]
	private GameObject ScreenBlocker;

	public MUIImage Arrow;

	public Transform WindTextParent;

	public MUIText WindText;

	public GameObject Sprinkler;

	public MUIText BonusText;

	private int _bonuses;

	public MUIText PenaltyText;

	private int _penalties;

	public MUIText ScoreText;

	private float _score;

	public Transform PBOnBall;

	public MUIText PBOnBallText;

	public MUIText ReadyCountdownText;

	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef readyTextRef;

	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef penaltyTextRef;

	public MUIImage TimeLimitBar;

	/// <summary>
	/// Bar widths in the bar's own units; the bar shrinks linearly from full to empty as elapsed
	/// time approaches the limit.
	/// </summary>
	private float timeLimitBarFullWidth = 1.3f;

	private float timeLimitBarEmptyWidth = 0.001f;

	public Color timeLimitBarFullColor = Color.green;

	public Color timeLimitBarHalfColor = Color.yellow;

	public Color timeLimitBarQuarterColor = Color.red;

	public Color timeLimitBarPenaltyColor = Color.red;

	/// <summary>
	/// Set while a TimeIsRunningOut flash is in progress, so repeated timer ticks do not restart
	/// the flash every frame.
	/// </summary>
	private bool timeIsRunningOut;

	private bool showSprinkler;

	private bool showWind;

	public Color arrowColor;

	public Color highlightColor;

	private bool arrowFade;

	/// <summary>
	/// Kept so a new highlight, or UnhighlightArrow, can stop the previous highlight coroutine
	/// before it finishes.
	/// </summary>
	private IEnumerator highlightArrowRoutine;

	public MUIImage[] EdgeGlows;

	public AnimationCurve edgeGlowCurve;

	/// <summary>
	/// Shared stop flag: each DoMUIImageLerpColor clears it when it starts and exits early if it is
	/// set later.
	/// </summary>
	private bool fadeBreak;

	private IEnumerator timeIsRunningOutRoutine;

	private int bonuses
	{
		get
		{
			return _bonuses;
		}
		set
		{
			// Clamped only from above, so 1200 is stored as 999 while negative values pass through
			// unchanged.
			_bonuses = ((value >= 999) ? 999 : value);
		}
	}

	private int penalties
	{
		get
		{
			return _penalties;
		}
		set
		{
			_penalties = ((value >= 999) ? 999 : value);
		}
	}

	private float score
	{
		get
		{
			return _score;
		}
		set
		{
			// Clamps to [-999, 999]; for example, 1500 becomes 999 and -2000 becomes -999.
			if (value >= -999f && value <= 999f)
			{
				_score = value;
			}
			else if (value <= -999f)
			{
				_score = -999f;
			}
			else if (value >= 999f)
			{
				_score = 999f;
			}
		}
	}

	public ScreenAdaptabilityHUD()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn()
	{
		// Takes whichever manager is present in the scene; the handlers below must be removed
		// again in OnDespawn so a pooled screen does not collect duplicate subscriptions.
		adaptabilityGameManager = (AdaptabilityGameManager)Object.FindObjectOfType(typeof(AdaptabilityGameManager));
		adaptabilityGameManager.onUpdateTimerAction += OnUpdateTimer;
		adaptabilityGameManager.onPenaltyAction += OnPenalty;
		adaptabilityGameManager.onBonusAction += OnBonus;
		PenaltyText.SetUnlocalizedText(penalties.ToString());
		BonusText.SetUnlocalizedText(bonuses.ToString());
		ScoreText.SetUnlocalizedText(adaptabilityGameManager.currentScore.ToString());
	}

	public override void OnDespawn()
	{
		adaptabilityGameManager.onUpdateTimerAction -= OnUpdateTimer;
		adaptabilityGameManager.onPenaltyAction -= OnPenalty;
		adaptabilityGameManager.onBonusAction -= OnBonus;
	}

	/// <summary>
	/// Pulses every edge glow down to alpha 0.75 and back to 1, each half taking flashDuration
	/// seconds; StartTimeIsRunningOut stops the old pulse whenever it starts a new one at a
	/// different rate.
	/// </summary>
	private IEnumerator TimeIsRunningOut(float flashDuration)
	{
		float fadeDuration = flashDuration;
		while (!fadeBreak)
		{
			MUIImage[] edgeGlows = EdgeGlows;
			foreach (MUIImage glow in edgeGlows)
			{
				MUIImageLerpToAlpha(glow, fadeDuration, 0.75f);
			}
			yield return new WaitForSeconds(fadeDuration);
			edgeGlows = EdgeGlows;
			foreach (MUIImage glow2 in edgeGlows)
			{
				MUIImageLerpToAlpha(glow2, fadeDuration, 1f);
			}
			yield return new WaitForSeconds(fadeDuration);
			fadeBreak = false;
		}
		timeIsRunningOut = false;
	}

	private void StartTimeIsRunningOut(float flashDuration)
	{
		if (timeIsRunningOutRoutine != null)
		{
			StopCoroutine(timeIsRunningOutRoutine);
		}
		timeIsRunningOutRoutine = TimeIsRunningOut(flashDuration);
		StartCoroutine(timeIsRunningOutRoutine);
	}

	/// <summary>
	/// Keeps the image's current RGB and changes only alpha; passing Color.white as the start tells
	/// DoMUIImageLerpColor to begin from the image's current colour.
	/// </summary>
	private void MUIImageLerpToAlpha(MUIImage lerpImage, float fadeDuration, float lerpToAlpha)
	{
		Color lerpToColor = new Color(lerpImage.color.r, lerpImage.color.g, lerpImage.color.b, lerpToAlpha);
		StartCoroutine(DoMUIImageLerpColor(lerpImage, fadeDuration, Color.white, lerpToColor));
	}

	private void MUIImageLerpToColor(MUIImage lerpImage, float fadeDuration, Color lerpToColor)
	{
		StartCoroutine(DoMUIImageLerpColor(lerpImage, fadeDuration, Color.white, lerpToColor));
	}

	private void MUIImageLerpColor(MUIImage lerpImage, float fadeDuration, Color lerpFromColor, Color lerpToColor)
	{
		StartCoroutine(DoMUIImageLerpColor(lerpImage, fadeDuration, lerpFromColor, lerpToColor));
	}

	private IEnumerator DoMUIImageLerpColor(MUIImage lerpImage, float fadeDuration, Color lerpFromColor, Color lerpToColor)
	{
		fadeBreak = false;
		// Color.white is used as a sentinel for "start from the current colour", so a real lerp
		// from white cannot be requested this way.
		Color startColor = ((lerpFromColor != Color.white) ? lerpFromColor : lerpImage.color);
		Color lerpColor = startColor;
		float t = 0f;
		// t advances by deltaTime / fadeDuration each frame; with a duration of 0.2 s at 60 fps,
		// the fade takes about 12 frames.
		float inverseTime = 1f / fadeDuration;
		while (t <= 1f)
		{
			if (fadeBreak)
			{
				yield break;
			}
			t += Time.deltaTime * inverseTime;
			lerpColor = Color.Lerp(startColor, lerpToColor, t);
			lerpImage.SetColor(lerpColor);
			yield return null;
		}
	}

	public void Pause(bool pause, float speed = 0f, float distance = 0f, float maxDistance = 0f)
	{
		BlockScreen(pause);
		if (pause)
		{
			// Visibility is recorded before HideDirectionHUD runs, because recording it afterwards
			// would always capture the hidden state; resuming restores these saved values.
			showSprinkler = Sprinkler.activeInHierarchy;
			showWind = WindTextParent.gameObject.activeInHierarchy;
			HideDirectionHUD();
		}
		else
		{
			Sprinkler.SetActive(showSprinkler);
			WindTextParent.gameObject.SetActive(showWind);
			PBOnBall.gameObject.SetActive(false);
			UnhighlightArrow();
			// Redraws the stored, clamped score label on resume.
			SetScore(score);
		}
	}

	public void BlockScreen(bool blockScreen)
	{
		ScreenBlocker.gameObject.SetActive(blockScreen);
	}

	private void OnUpdateTimer(float timerTime, float timeLimit, bool penaltyTime)
	{
		TimeLimitGraphicEffect(timerTime, timeLimit, penaltyTime);
	}

	public void TimeLimitGraphicEffect(float totalTime, float timeLimit, bool penaltyTime)
	{
		// The ratio of elapsed time to the limit; for example, 8 s of a 10 s limit gives 0.8.
		float timeRatio = totalTime / timeLimit;
		Color color = Color.white;
		float barWidth = 0f;
		float alpha = 0f;
		// In penalty time the bar uses the penalty colour, and the glows either brighten gradually
		// or start pulsing at a rate chosen by the first band the ratio falls into while no pulse
		// is running: below 0.8 gives 0.5 s, below 0.9 gives 0.25 s, and below 0.95 gives 0.15 s.
		if (penaltyTime)
		{
			color = timeLimitBarPenaltyColor;
			barWidth = Mathf.Lerp(timeLimitBarFullWidth, timeLimitBarEmptyWidth, timeRatio);
			if (timeRatio < 0.75f)
			{
				timeIsRunningOut = false;
				fadeBreak = false;
				// For example, a ratio of 0.5 gives a glow alpha of 0.75.
				alpha = Mathf.Lerp(0.5f, 1f, timeRatio);
				MUIImage[] edgeGlows = EdgeGlows;
				foreach (MUIImage img in edgeGlows)
				{
					img.SetAlpha(alpha);
				}
			}
			else if (timeRatio < 0.8f && !timeIsRunningOut)
			{
				// With a ratio of 0.8, this band is skipped and the 0.25 s band below is chosen.
				fadeBreak = true;
				timeIsRunningOut = true;
				StartTimeIsRunningOut(0.5f);
			}
			else if (timeRatio < 0.9f && !timeIsRunningOut)
			{
				fadeBreak = true;
				timeIsRunningOut = true;
				StartTimeIsRunningOut(0.25f);
			}
			else if (timeRatio < 0.95f && !timeIsRunningOut)
			{
				fadeBreak = true;
				timeIsRunningOut = true;
				StartTimeIsRunningOut(0.15f);
			}
		}
		else
		{
			// In the last quarter the bar turns the quarter colour; while at least 0.75 s remain,
			// a slow 4 s pulse is started once, and otherwise the glows are switched on and their
			// alpha is taken from edgeGlowCurve.
			if (timeRatio > 0.75f)
			{
				color = timeLimitBarQuarterColor;
				if (timeLimit - totalTime >= 0.75f && !timeIsRunningOut)
				{
					timeIsRunningOut = true;
					StartTimeIsRunningOut(4f);
				}
				else
				{
					alpha = edgeGlowCurve.Evaluate(timeRatio);
					if (!EdgeGlows[0].gameObject.activeInHierarchy)
					{
						foreach (MUIImage glow in EdgeGlows)
						{
							glow.gameObject.SetActive(true);
						}
					}
				}
			}
			else if (timeRatio > 0.5f)
			{
				// Color.Lerp clamps t, so ratios between 0.5 and 0.75 give partial blends and are
				// never a pure quarter colour.
				color = Color.Lerp(timeLimitBarHalfColor, timeLimitBarQuarterColor, timeRatio);
			}
			else
			{
				color = Color.Lerp(timeLimitBarFullColor, timeLimitBarHalfColor, timeRatio);
			}
			// With a ratio of 0.5, the width is about 0.65.
			barWidth = Mathf.Lerp(timeLimitBarFullWidth, timeLimitBarEmptyWidth, timeRatio);
			// Alpha stays 0 except on the curve path, so in the first three quarters this keeps
			// the glows invisible.
			MUIImage[] edgeGlows = EdgeGlows;
			foreach (MUIImage img2 in edgeGlows)
			{
				img2.SetAlpha(alpha);
			}
		}
		// Re-activated on every tick, so any branch above leaves the bar visible.
		TimeLimitBar.gameObject.SetActive(true);
		TimeLimitBar.SetWidth(barWidth);
		TimeLimitBar.SetColor(color);
	}

	private IEnumerator SetScoreWait(float newScore, float delay)
	{
		yield return new WaitForSeconds(delay);
		ScoreText.animation.Play("AdaptabilityBonusBounce");
		ScoreText.SetUnlocalizedText(newScore.ToString("N0"));
	}

	/// <summary>
	/// Always stores the clamped value; when a delay is given, the label shows that stored value
	/// after the wait with a bounce.
	/// </summary>
	public void SetScore(float newScore, float delay = 0f)
	{
		score = newScore;
		if (delay > 0f)
		{
			StartCoroutine(SetScoreWait(score, delay));
		}
		else
		{
			// "N0" rounds to a whole number with group separators for the current culture; for
			// example, 12.6 shows as "13".
			ScoreText.SetUnlocalizedText(newScore.ToString("N0"));
		}
	}

	/// <summary>
	/// The counters and score change right away, while their labels are updated later by
	/// DoBonusEffect.
	/// </summary>
	private void OnBonus(int bonusAmount, bool topEdge = false)
	{
		bonuses += bonusAmount;
		score += bonusAmount;
		StartCoroutine(DoBonusEffect(bonusAmount, topEdge));
	}

	private IEnumerator DoBonusEffect(int bonusAmount, bool topEdge = false)
	{
		PBOnBallText.SetUnlocalizedText("+" + bonusAmount);
		PBOnBall.gameObject.SetActive(true);
		// Converts the ball's world position to a screen point through the map camera, then back
		// into the UI camera's world space so the text sits over the ball.
		Vector3 controllerPos = adaptabilityGameManager.mapManager.MapCamera.WorldToScreenPoint(adaptabilityGameManager.controller.ballAnimationParent.position);
		Vector3 textPos = MUISystem.instance.camera.ScreenToWorldPoint(controllerPos);
		// The starting offset is 1 unit, above the ball or below it for a top-edge hit; while the
		// animation tracks the ball, the offset drops to 0.5.
		textPos.y += ((!topEdge) ? 1 : (-1));
		// Keeps the popup's own depth so it stays on the UI plane.
		textPos.z = PBOnBall.position.z;
		PBOnBall.position = textPos;
		PBOnBall.animation.Play((!topEdge) ? "AdaptabilityBonusOnBall" : "AdaptabilityBonusOnBallTopEdge");
		// The score label updates after half a second; the bonus and penalty counters update only
		// once the popup animation has finished.
		SetScore(score, 0.5f);
		while (PBOnBall.animation.isPlaying)
		{
			controllerPos = adaptabilityGameManager.mapManager.MapCamera.WorldToScreenPoint(adaptabilityGameManager.controller.ballAnimationParent.position);
			textPos = MUISystem.instance.camera.ScreenToWorldPoint(controllerPos);
			textPos.y += ((!topEdge) ? 0.5f : (-0.5f));
			textPos.z = PBOnBall.position.z;
			PBOnBall.position = textPos;
			yield return null;
		}
		BonusText.animation.Play("AdaptabilityBonusBounce");
		PenaltyText.SetUnlocalizedText(penalties.ToString());
		BonusText.SetUnlocalizedText(bonuses.ToString());
		PBOnBall.gameObject.SetActive(false);
	}

	private void OnPenalty(int penaltyAmount, float yOffset = 0.5f, bool topEdge = false)
	{
		penalties += penaltyAmount;
		score -= penaltyAmount;
		StartCoroutine(DoPenaltyEffect(penaltyAmount, yOffset, topEdge));
	}

	private IEnumerator DoPenaltyEffect(int penaltyAmount, float yOffset = 0.5f, bool topEdge = false)
	{
		PBOnBallText.SetUnlocalizedText("-" + penaltyAmount);
		PBOnBall.gameObject.SetActive(true);
		Vector3 controllerPos = adaptabilityGameManager.mapManager.MapCamera.WorldToScreenPoint(adaptabilityGameManager.controller.ballAnimationParent.position);
		Vector3 textPos = MUISystem.instance.camera.ScreenToWorldPoint(controllerPos);
		// Unlike the bonus effect, one signed offset is used both for the starting position and
		// while following the ball.
		yOffset *= ((!topEdge) ? 1f : (-1f));
		textPos.y += yOffset;
		textPos.z = PBOnBall.position.z;
		PBOnBall.position = textPos;
		PBOnBall.animation.Play((!topEdge) ? "AdaptabilityPenaltyOnBall" : "AdaptabilityPenaltyOnBallTopEdge");
		SetScore(score, 0.5f);
		while (PBOnBall.animation.isPlaying)
		{
			controllerPos = adaptabilityGameManager.mapManager.MapCamera.WorldToScreenPoint(adaptabilityGameManager.controller.ballAnimationParent.position);
			textPos = MUISystem.instance.camera.ScreenToWorldPoint(controllerPos);
			textPos.y += yOffset;
			textPos.z = PBOnBall.position.z;
			PBOnBall.position = textPos;
			yield return null;
		}
		PenaltyText.animation.Play("AdaptabilityPenaltyBounce");
		PenaltyText.SetUnlocalizedText(penalties.ToString());
		BonusText.SetUnlocalizedText(bonuses.ToString());
		PBOnBall.gameObject.SetActive(false);
	}

	private IEnumerator WaitForAnim(GameObject go, string animName)
	{
		go.animation.Play(animName);
		while (go.animation.isPlaying)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Must be run as a coroutine; it shows the ready text, then "3", "2" and "1", waiting for each
	/// animation to finish, and then hides itself.
	/// </summary>
	public IEnumerator ReadyCountdownAnim()
	{
		ReadyCountdownText.gameObject.SetActive(true);
		ReadyCountdownText.SetText(readyTextRef);
		ReadyCountdownText.animation.Play("Anim_ReadyIn");
		while (ReadyCountdownText.animation.isPlaying)
		{
			yield return null;
		}
		ReadyCountdownText.SetUnlocalizedText("3");
		ReadyCountdownText.animation.Play("Anim_Ready321");
		while (ReadyCountdownText.animation.isPlaying)
		{
			yield return null;
		}
		ReadyCountdownText.SetUnlocalizedText("2");
		ReadyCountdownText.animation.Play("Anim_Ready321");
		while (ReadyCountdownText.animation.isPlaying)
		{
			yield return null;
		}
		ReadyCountdownText.SetUnlocalizedText("1");
		ReadyCountdownText.animation.Play("Anim_Ready321");
		while (ReadyCountdownText.animation.isPlaying)
		{
			yield return null;
		}
		ReadyCountdownText.gameObject.SetActive(false);
	}

	/// <summary>
	/// Only Sprinkler and Wind obstructions have any effect; other types start a coroutine that
	/// finishes at once.
	/// </summary>
	public void ShowObstructionHUD(AdaptabilityObstructionType obstructionType, CardinalDirection obstructionDir = CardinalDirection.Invalid, AdaptabilityFloorTile windTile = null, CardinalDirection deviceUp = CardinalDirection.Invalid)
	{
		StartCoroutine(DoShowObstructionHUD(obstructionType, obstructionDir, windTile, deviceUp));
	}

	private IEnumerator DoShowObstructionHUD(AdaptabilityObstructionType obstructionType, CardinalDirection obstructionDir = CardinalDirection.Invalid, AdaptabilityFloorTile windTile = null, CardinalDirection deviceUp = CardinalDirection.Invalid)
	{
		switch (obstructionType)
		{
		case AdaptabilityObstructionType.Sprinkler:
			// The sprinkler stays visible until HideDirectionHUD or Pause hides it.
			Sprinkler.SetActive(true);
			break;
		case AdaptabilityObstructionType.Wind:
		{
			WindTextParent.gameObject.SetActive(true);
			Vector3 windTextOffset = Vector3.zero;
			// This off-screen default is used when no tile is given, so the label is placed far
			// away.
			Vector3 tilePos = new Vector3(1000f, 1000f, 1000f);
			float xOffset = 1.75f;
			// yOffset is 0, so the north/south cases only change the anchor and only the east/west
			// cases move the text, by 1.75 units.
			float yOffset = 0f;
			if (windTile != null)
			{
				Camera mapCam = adaptabilityGameManager.mapManager.MapCamera;
				tilePos = mapCam.WorldToScreenPoint(windTile.tileTransform.position);
			}
			Vector3 textPos = MUISystem.instance.camera.ScreenToWorldPoint(tilePos);
			Camera mapCam2 = adaptabilityGameManager.mapManager.MapCamera;
			Camera muiCam = MUISystem.instance.camera;
			float t = 0f;
			// Follows the tile for 1.5 seconds of frame time and then hides the wind label.
			while (t < 1.5f)
			{
				t += Time.deltaTime;
				if (windTile != null)
				{
					tilePos = mapCam2.WorldToScreenPoint(windTile.tileTransform.position);
				}
				textPos = muiCam.ScreenToWorldPoint(tilePos);
				textPos.z = WindTextParent.position.z;
				WindTextParent.position = textPos;
				// The obstruction direction is taken relative to the device's up direction; for
				// example, with East up and the obstruction North, the text moves 1.75 to the
				// right with a MiddleRight anchor. If deviceUp is Invalid, the offset and anchor
				// keep their previous values.
				switch (deviceUp)
				{
				case CardinalDirection.North:
					switch (obstructionDir)
					{
					case CardinalDirection.North:
						windTextOffset.y = yOffset;
						WindText.anchorFrom = TextAnchor.LowerCenter;
						break;
					case CardinalDirection.South:
						windTextOffset.y = 0f - yOffset;
						WindText.anchorFrom = TextAnchor.UpperCenter;
						break;
					case CardinalDirection.East:
						windTextOffset.x = xOffset;
						WindText.anchorFrom = TextAnchor.MiddleRight;
						break;
					case CardinalDirection.West:
						windTextOffset.x = 0f - xOffset;
						WindText.anchorFrom = TextAnchor.MiddleLeft;
						break;
					}
					break;
				case CardinalDirection.South:
					switch (obstructionDir)
					{
					case CardinalDirection.North:
						windTextOffset.y = 0f - yOffset;
						WindText.anchorFrom = TextAnchor.UpperCenter;
						break;
					case CardinalDirection.South:
						windTextOffset.y = yOffset;
						WindText.anchorFrom = TextAnchor.LowerCenter;
						break;
					case CardinalDirection.East:
						windTextOffset.x = 0f - xOffset;
						WindText.anchorFrom = TextAnchor.MiddleLeft;
						break;
					case CardinalDirection.West:
						windTextOffset.x = xOffset;
						WindText.anchorFrom = TextAnchor.MiddleRight;
						break;
					}
					break;
				case CardinalDirection.East:
					switch (obstructionDir)
					{
					case CardinalDirection.North:
						windTextOffset.x = xOffset;
						WindText.anchorFrom = TextAnchor.MiddleRight;
						break;
					case CardinalDirection.South:
						windTextOffset.x = 0f - xOffset;
						WindText.anchorFrom = TextAnchor.MiddleLeft;
						break;
					case CardinalDirection.East:
						windTextOffset.y = yOffset;
						WindText.anchorFrom = TextAnchor.UpperCenter;
						break;
					case CardinalDirection.West:
						windTextOffset.y = 0f - yOffset;
						WindText.anchorFrom = TextAnchor.LowerCenter;
						break;
					}
					break;
				case CardinalDirection.West:
					switch (obstructionDir)
					{
					case CardinalDirection.North:
						windTextOffset.x = 0f - xOffset;
						WindText.anchorFrom = TextAnchor.MiddleLeft;
						break;
					case CardinalDirection.South:
						windTextOffset.x = xOffset;
						WindText.anchorFrom = TextAnchor.MiddleRight;
						break;
					case CardinalDirection.East:
						windTextOffset.y = 0f - yOffset;
						WindText.anchorFrom = TextAnchor.LowerCenter;
						break;
					case CardinalDirection.West:
						windTextOffset.y = yOffset;
						WindText.anchorFrom = TextAnchor.UpperCenter;
						break;
					}
					break;
				}
				// windTextOffset is created before the loop, so an axis set in one case keeps its
				// value on later frames.
				WindText.transform.localPosition = windTextOffset;
				yield return null;
			}
			WindTextParent.gameObject.SetActive(false);
			break;
		}
		}
	}

	public void HideDirectionHUD()
	{
		Sprinkler.SetActive(false);
		WindTextParent.gameObject.SetActive(false);
	}

	public void HideArrow()
	{
		MUIImageLerpToAlpha(Arrow, 0.2f, 0f);
	}

	/// <summary>
	/// Fades the arrow in and tints it with the highlight colour, holds it for 0.5 s, then fades
	/// back to arrowColor; clearing arrowFade at the end lets ShowArrow highlight again.
	/// </summary>
	private IEnumerator HighlightArrow()
	{
		MUIImageLerpToAlpha(Arrow, 0.2f, 1f);
		MUIImageLerpToColor(Arrow, 0.2f, highlightColor);
		yield return new WaitForSeconds(0.5f);
		MUIImageLerpToColor(Arrow, 0.2f, arrowColor);
		yield return new WaitForSeconds(0.2f);
		arrowFade = false;
	}

	/// <summary>
	/// Clears arrowFade first so the next valid ShowArrow call can start a new highlight.
	/// </summary>
	private void UnhighlightArrow()
	{
		arrowFade = false;
		MUIImageLerpToColor(Arrow, 0.25f, arrowColor);
		if (highlightArrowRoutine != null)
		{
			StopCoroutine(highlightArrowRoutine);
		}
	}

	public void ShowArrow(CardinalDirection direction)
	{
		// A highlight starts only for a real direction while no highlight is running; rotation is
		// still applied below on every call.
		if (direction != CardinalDirection.Invalid && !arrowFade)
		{
			arrowFade = true;
			if (highlightArrowRoutine != null)
			{
				StopCoroutine(highlightArrowRoutine);
			}
			highlightArrowRoutine = HighlightArrow();
			StartCoroutine(highlightArrowRoutine);
		}
		// Rotation around z is counter-clockwise: North is 0°, West 90°, South 180°, East 270°.
		// Invalid leaves the current rotation unchanged.
		switch (direction)
		{
		case CardinalDirection.North:
			Arrow.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			break;
		case CardinalDirection.South:
			Arrow.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
			break;
		case CardinalDirection.East:
			Arrow.transform.localEulerAngles = new Vector3(0f, 0f, 270f);
			break;
		case CardinalDirection.West:
			Arrow.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
			break;
		}
	}
}
