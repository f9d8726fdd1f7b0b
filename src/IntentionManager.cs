using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs one hole of the risk game: for each shot of the hole the player picks a risk on
/// ScreenIntentionRiskSelection, the conveyor brings its belts in and runs, and a tap on a piece
/// implements the shot with that piece and the piece nearest to it on the partner belt. The shot
/// scores only when the tapped pair matches and is the risk the player chose.
/// </summary>
public class IntentionManager : OBROVIOGameManager
{
	public static IntentionManager instance
	{
		get
		{
			return Singleton<IntentionManager>.instance;
		}
	}

	public Sprite riskLevelLowSprite;
	public Sprite riskLevelMediumSprite;
	public Sprite riskLevelHighSprite;

	public IntentionConveyor conveyor;
	public Camera conveyorCamera;
	public IntentionNode[] landingNodes;
	public SoundControlIntention mySoundControl;

	public bool GamePaused = false;

	private IntentionHoleEntry currentHole;
	private List<IntentionShotEntry> shotList = new List<IntentionShotEntry>();
	private int nextShotIndex;

	private List<IntentionGameplayResult> GameResults = new List<IntentionGameplayResult>();
	private IntentionGameplayResult currentResult;

	private bool waitingForRiskSelection = false;
	private bool shotRunning = false;
	private float implementTimer;

	private float gameScore;
	private float gameAccuracy;
	private int trophyCount;

	// Indexed by the trophies a shot earns, from none to four.
	private static readonly IntentionNodeType[] landingByTrophies = { IntentionNodeType.Water, IntentionNodeType.Bunker, IntentionNodeType.LongPutt, IntentionNodeType.ShortPutt, IntentionNodeType.Gimme };
	private static readonly IntentionSoundGroups[] shotAfterByTrophies = { IntentionSoundGroups.ShotAfterPoor, IntentionSoundGroups.ShotAfterFair, IntentionSoundGroups.ShotAfterGood, IntentionSoundGroups.ShotAfterGood, IntentionSoundGroups.ShotAfterSuper };

	public static THINQGameID GameID => THINQGameID.Intention;

	private ThinQGameScoreRecord EndGameResult => GameManager.instance.currentGameScoreRecord;

	void Start()
	{
		Init();
	}

	protected override void Init()
	{
		base.Init();

		EndGameResult.Reset();
		EndGameResult.DatePlayed = DateTime.Now;

		Dictionary<int, IntentionHoleEntry> holeEntries = JsonManager.GetManagedEntries<IntentionHoleEntry>();
		foreach (KeyValuePair<int, IntentionHoleEntry> pair in holeEntries)
		{
			if (pair.Value.holeNumber == GameManager.instance.currentGameHoleNumber)
			{
				currentHole = pair.Value;
			}
		}

		if (currentHole != null)
		{
			for (int i = 0; i < currentHole.shotData.Length; i++)
			{
				IntentionShotEntry entry = JsonManager.GetEntry<IntentionShotEntry>(currentHole.shotData[i].id);
				if (entry != null)
				{
					shotList.Add(entry);
				}
			}
		}
	}

	protected override void OnCleanUp()
	{
		base.OnCleanUp();
	}

	protected override void StartGame()
	{
		base.StartGame();
		NextShot();
	}

	protected override void PauseGame(bool pause)
	{
		if (pause)
		{
			// A time scale of 0 stops the belts (they move by deltaTime) and the feedback waits.
			Time.timeScale = 0f;
			GamePaused = true;
			if (waitingForRiskSelection)
			{
				ScreenStack.DespawnPersistentScreen<ScreenIntentionRiskSelection>();
			}
		}
		else if (GamePaused)
		{
			Time.timeScale = 1f;
			GamePaused = false;
			// Resuming resets the screens to the gameplay state, so the choice is offered again.
			if (waitingForRiskSelection)
			{
				ScreenStack.SpawnPersistentScreen<ScreenIntentionRiskSelection>();
			}
		}
	}

	// --- the shots

	private void NextShot()
	{
		if (nextShotIndex < shotList.Count)
		{
			currentResult = new IntentionGameplayResult();
			currentResult.holeNumber = currentHole.holeNumber;
			GameResults.Add(currentResult);

			waitingForRiskSelection = true;
			ScreenStack.SpawnPersistentScreen<ScreenIntentionRiskSelection>();

			// The coach speaks before the first choice, and after a shot about how it went.
			if (GameResults.Count == 1)
			{
				mySoundControl.PlayRandomSound(IntentionSoundGroups.SelectionBefore);
			}
			else if (GameResults[GameResults.Count - 2].score >= currentHole.trophyThreshold1)
			{
				mySoundControl.PlayRandomSound(IntentionSoundGroups.RiskSelectAfterWin);
			}
			else
			{
				mySoundControl.PlayRandomSound(IntentionSoundGroups.RiskSelectAfterFail);
			}
		}
		else
		{
			EndGame();
		}
	}

	public void HandleRiskSelectionHigh()
	{
		SelectRisk(RiskLevel.High, IntentionSoundGroups.ShotBeforeHigh);
	}

	public void HandleRiskSelectionMedium()
	{
		SelectRisk(RiskLevel.Medium, IntentionSoundGroups.ShotBeforeMedium);
	}

	public void HandleRiskSelectionLow()
	{
		SelectRisk(RiskLevel.Low, IntentionSoundGroups.ShotBeforeLow);
	}

	private void SelectRisk(RiskLevel level, IntentionSoundGroups shotBefore)
	{
		waitingForRiskSelection = false;
		currentResult.targetRiskLevel = level;
		ScreenStack.DespawnPersistentScreen<ScreenIntentionRiskSelection>();
		mySoundControl.PlayRandomSound(shotBefore);

		IntentionShotEntry shot = shotList[nextShotIndex];
		nextShotIndex++;

		// The shot's speed is in tiles per second, and a tile is the distance between two pieces.
		conveyor.movementSpeed = shot.conveyorSpeed * conveyor.pieceDistance;
		implementTimer = 0f;
		conveyor.EnableConveyorPieces();
		conveyor.StartConveyor(riskLevelLowSprite.name, riskLevelMediumSprite.name, riskLevelHighSprite.name);
		shotRunning = true;
	}

	void Update()
	{
		if (shotRunning && !GamePaused)
		{
			// The conveyor moves only when its owner calls it, once a frame.
			conveyor.IntentionConveyorUpdate();

			if (conveyor.readyForInput)
			{
				implementTimer += Time.deltaTime;

				if (InputEx.GetMouseButtonDown(0))
				{
					RaycastHit hit;
					if (Physics.Raycast(conveyorCamera.ScreenPointToRay(InputEx.mousePosition), out hit))
					{
						RiskPiece piece = hit.transform.GetComponent<RiskPiece>();
						if (piece != null)
						{
							ImplementShot(piece);
						}
					}
				}
			}
			else if (!conveyor.isConveying)
			{
				// The belts ran their whole distance and nothing was tapped: no risk was implemented.
				ImplementShot(null);
			}
		}
	}

	private void ImplementShot(RiskPiece piece)
	{
		shotRunning = false;
		currentResult.timeToImplement = implementTimer;

		if (piece != null)
		{
			RiskPiece partner = piece.ClosestBottomPiece();
			currentResult.implementedRiskLevel = piece.pieceRiskLevel;
			currentResult.matchRiskLevel = partner.pieceRiskLevel;
			// Full accuracy when the partner lies right under the piece. The nearest partner is never
			// more than half a tile away while the belts overlap.
			float offset = Mathf.Abs(piece.transform.position.x - partner.transform.position.x);
			currentResult.accuracy = Mathf.Clamp01(1f - offset / (conveyor.pieceDistance * 0.5f));
		}

		currentResult.score = CalculateShotScore(currentResult);

		conveyor.readyForInput = false;
		conveyor.DisableConveyorPieces();
		conveyor.ResetToInitialPositions();

		StartCoroutine(ShotFeedback());
	}

	private IEnumerator ShotFeedback()
	{
		int shotTrophies = GetTrophyCount(currentResult.score);

		ManagedEntryRef fbText = ScreenGameHUD.instance.textPoorShot;
		if (shotTrophies == 4)
		{
			fbText = ScreenGameHUD.instance.textSuperShot;
		}
		else if (shotTrophies == 3)
		{
			fbText = ScreenGameHUD.instance.textGreatShot;
		}
		else if (shotTrophies == 2)
		{
			fbText = ScreenGameHUD.instance.textGoodShot;
		}
		else if (shotTrophies == 1)
		{
			fbText = ScreenGameHUD.instance.textFairShot;
		}

		IntentionNode landing = null;
		foreach (IntentionNode node in landingNodes)
		{
			if (node.nodeType == landingByTrophies[shotTrophies])
			{
				landing = node;
			}
		}
		if (landing != null)
		{
			yield return StartCoroutine(landing.EnableWithWait());
		}

		mySoundControl.PlayRandomSound(shotAfterByTrophies[shotTrophies]);
		yield return StartCoroutine(ScreenGameHUD.instance.DoFeedbackTextBetter(fbText, "Anim_TxtFeedback_Intention", false));

		if (landing != null)
		{
			landing.Disable();
		}

		NextShot();
	}

	// --- scoring

	/// <summary>
	/// 0 to 100. A shot scores only when the tapped piece and its partner are the same risk and that
	/// risk is the one chosen; it then earns its accuracy times the risk's share, a third for Low,
	/// two thirds for Medium and all for High (the rarer the risk on the belts, the more it pays).
	/// </summary>
	private float CalculateShotScore(IntentionGameplayResult result)
	{
		float score = 0f;
		if (result.implementedRiskLevel != RiskLevel.None
			&& result.implementedRiskLevel == result.matchRiskLevel
			&& result.implementedRiskLevel == result.targetRiskLevel)
		{
			score = result.accuracy * ((int)result.implementedRiskLevel + 1) / 3f;
		}
		return ThinQUtility.PercentageToScore(score);
	}

	/// <summary>
	/// The mean of the shots' scores, rounded to three decimals, and the mean accuracy.
	/// </summary>
	private void CalculateGameScore()
	{
		gameScore = 0f;
		gameAccuracy = 0f;
		if (GameResults.Count > 0)
		{
			for (int i = 0; i < GameResults.Count; i++)
			{
				gameScore += GameResults[i].score;
				gameAccuracy += GameResults[i].accuracy;
			}
			gameScore = Mathf.Round((gameScore / GameResults.Count) * 1000f) * 0.001f;
			gameAccuracy = gameAccuracy / GameResults.Count;
		}
	}

	private int GetTrophyCount(float score)
	{
		int count = 0;
		if (score >= currentHole.trophyThreshold4)
		{
			count = 4;
		}
		else if (score >= currentHole.trophyThreshold3)
		{
			count = 3;
		}
		else if (score >= currentHole.trophyThreshold2)
		{
			count = 2;
		}
		else if (score >= currentHole.trophyThreshold1)
		{
			count = 1;
		}
		return count;
	}

	// --- the end of the hole

	private void EndGame()
	{
		CalculateGameScore();

		GenerateGameOverData();

		ScreenStack.DespawnPersistentScreen<ScreenGameHUD>();

		StartCoroutine(ShowHoleComplete());
	}

	private IEnumerator ShowHoleComplete()
	{
		// The risks of the last shot; ScreenHoleCompleteIntention unboxes them as ints.
		IntentionGameplayResult lastResult = GameResults[GameResults.Count - 1];

		GameManager.instance.lastGameTrophyCount = trophyCount;
		GameManager.instance.holeCompleteDict.Clear();
		GameManager.instance.holeCompleteDict[HoleCompleteIndex.GameScore] = gameScore;
		GameManager.instance.holeCompleteDict[HoleCompleteIndex.Accuracy] = gameAccuracy;
		GameManager.instance.holeCompleteDict[HoleCompleteIndex.IntendedRisk] = (int)lastResult.targetRiskLevel;
		GameManager.instance.holeCompleteDict[HoleCompleteIndex.ImplementedRisk] = (int)lastResult.implementedRiskLevel;
		GameManager.instance.holeCompleteDict[HoleCompleteIndex.MatchRisk] = (int)lastResult.matchRiskLevel;

		yield return null;

		GameScreenSnapshot.instance.TakeHoleCompleteSnapshot();

		yield return null;

		GameManager.instance.LoadHoleComplete();
	}

	private void UpdateHoleProgress(float score)
	{
		trophyCount = GetTrophyCount(score);

		HoleProgress progress = GameManager.instance.currentHoleProgress;
		// The stored hole score is the mean of the old value and this game's; trophies only rise.
		progress.score = (progress.score + score) * 0.5f;
		if (progress.trophyCount < trophyCount)
		{
			progress.trophyCount = trophyCount;
		}
		if (progress.trophyCount > 0)
		{
			progress.completed = true;
		}

		GameManager.instance.SaveCurrentHoleProgress();
	}

	private void GenerateGameOverData()
	{
		UpdateHoleProgress(gameScore);

		EndGameResult.score = gameScore;
		EndGameResult.gameID = GameID;
		EndGameResult.gameMode = GameManager.instance.currentGameMode;
		EndGameResult.playerID = GameManager.instance.playerID;
		EndGameResult.holeNumber = GameManager.instance.currentHoleNumber;
		EndGameResult.gameHoleNumber = GameManager.instance.currentGameHoleNumber;
		EndGameResult.courseID = GameManager.instance.currentCourseID;
		EndGameResult.trophyCount = trophyCount;
		EndGameResult.experience = XPValues.individualGame;
		EndGameResult.experience += XPValues.GetModeExperience(GameManager.instance.currentGameMode, GameManager.instance.CurrentModeFinishedCount());

		GameManager.instance.SubmitGameScoreAnalytics(EndGameResult.score, trophyCount);

		GameSaveableData.instance.WriteSaveGameStringToPrefs(EndGameResult.ToBase64());
	}
}
