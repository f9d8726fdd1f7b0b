/*
 * Runs one hole of a golf-themed game in which the player's answer flags are compared with
 * challenge flags on colour, size, wind speed and location. StartGame loads the hole and its first
 * shot from JSON and calls SetState. SetState builds a GameStateData, sets up the engine and
 * starts StateChangeFeedback, which animates the previous result and then either runs the
 * NextRound countdown and restarts the engine or finishes the hole. EvaluateResults scores an
 * answered state and sets outcome, and ContinueToNextState follows OC1 or OC2 back into SetState.
 * At the end, course percentages are totalled over every recorded state, written to hole progress
 * and the score record, and the hole-complete screen is loaded.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AwarenessGameManager : OBROVIOGameManager
{
	
	/// <summary>
	/// Looked up in Init and used for pausing, setup and scoring feedback, so Init must run before
	/// any other method here.
	/// </summary>
	private AwarenessEngine					engine;
	/// <summary>
	/// Spawned in StartGame and on unpause, and set to null on pause; ShowTutorial and
	/// HideTutorials do nothing while it is null.
	/// </summary>
	internal ScreenTutorialHandler			tutorialHandler;
	
	private GameStateData					CurrentState;
	/// <summary>
	/// SetState moves CurrentState here before replacing it, and StateChangeFeedback compares the
	/// two StateNumbers to choose an animation.
	/// </summary>
	private GameStateData					LastState;
	/// <summary>
	/// Only states with StateNumber above 0 are added, so training states never count toward the
	/// course scores.
	/// </summary>
	private List<GameStateData> 			GameStateResults = new List<GameStateData>();

	/// <summary>
	/// Keyed by holeNumber; if two entries share a number, the later one wins.
	/// </summary>
	private Dictionary<int, AwarenessHoleEntry> awarenessHoles;
	private AwarenessHoleEntry					currentHole;
	private AwarenessShotEntry					currentShot;
	
	[SerializeField]
	private SoundControl mySoundControl;
	
	/// <summary>
	/// -1 means no tutorial. StartGame sets it to 0 and DetermineNextState raises it, so with these
	/// values tutorialMode holds only at 0, before the first advancing answer.
	/// </summary>
	internal int							tutorialCounter = -1;

	public bool								GamePaused = false;
	/// <summary>
	/// The five Course* percentages are written by CalculateCourseScores and copied into
	/// holeCompleteDict by ShowHoleComplete.
	/// </summary>
	public float							CourseColorTotalPercentage;
	public float							CourseSizeTotalPercentage;
	public float							CourseWindSpeedTotalPercentage;
	public float							CourseLocationTotalPercentage;
	public float							CourseTotalPercentage;
	
	[SerializeField]
	private GameObject						gameCam;
	[SerializeField]
	private GameObject						DriveAnim;
	[SerializeField]
	private GameObject						DriveAnimBall;
	[SerializeField]
	private GameObject						LandAnim;
	[SerializeField]
	private GameObject						LandAnimBall;
	[SerializeField]
	private GameObject						ChipShotAnim;
	[SerializeField]
	private GameObject						ChipShotAnimBall;
	[SerializeField]
	private GameObject						ShankAnim;
	
	public GameObject[]						terrainObjects;
	
	/// <summary>
	/// Indexed by StateMarkerNumber-1, so state marker numbers are 1-based.
	/// </summary>
	[SerializeField]
	private Transform[]						StateMarkers;
	[SerializeField]
	private Transform						TrainingMarker;
	/// <summary>
	/// DriveMarkers and LandingMarkers are indexed by StateMarkerNumber-2, which falls back to the
	/// last element when it would be negative.
	/// </summary>
	[SerializeField]
	private Transform[]						DriveMarkers;
	[SerializeField]
	private Transform[]						LandingMarkers;
	
	public bool								TrainingMode = false;
	private bool							AwarenessModeRunning = false;
	
	public bool								GameOver = false;
	/// <summary>
	/// Created in StartGame as 18 zeros; its length sets the minimum size of the per-hole score
	/// arrays.
	/// </summary>
	private int[]							CourseScoreCard;
	[SerializeField]
	private int[]							CourseHolePars;
	/// <summary>
	/// Fraction from 0 to 1 from CalculateStateScore; lastStateScore keeps it for the feedback text
	/// chosen after the next SetState.
	/// </summary>
	private float							CurrentStateScore;
	private float							lastStateScore;
	
	private int								NumberOfCoursePlays;
	private int								NumberOfStatePlays;

	/// <summary>
	/// The per-hole arrays start with 9 slots and are grown to the score-card length by
	/// CalculateCourseScores.
	/// </summary>
	public float[]							HoleFlagColorScores = new float[9];
	public float[]							HoleFlagWindSpeedScores = new float[9];
	public float[]							HoleFlagSizeScores = new float[9];
	public float[]							HoleFlagLocationScores = new float[9];
	/// <summary>
	/// One score per flag of the most recently scored state, written by index, so there are slots
	/// for four flags.
	/// </summary>
	public float[]							FlagScores = new float[4];
	[SerializeField]
	private int								minLocationDistance = 3;
	[SerializeField]
	private int								maxLocationDistance = 100;
	/// <summary>
	/// The four weights add up to 100 points per flag.
	/// </summary>
	private int								flagSizeValue = 10;
	private int								flagColorValue = 30;
	private int								flagWindSpeedValue = 20;
	private int								flagLocationValue = 40;
	/// <summary>
	/// -1 before any answer, then 0, 1 or 2 from DetermineOutcome; 1 and 2 choose the OC1 or OC2
	/// shot and the animation variant.
	/// </summary>
	private int								outcome = -1;
	/// <summary>
	/// Set by StateChangeFeedback after a game-over animation; decides between the hole-complete
	/// screen and NextRound, which clears it.
	/// </summary>
	private bool							ShowHoleOverview = false;
	private int								trophyCount = 0;

	/// <summary>
	/// Static, so it outlives this instance; PauseGame re-shows it on unpause, and
	/// StateChangeFeedback resets it to Invalid.
	/// </summary>
	internal static TutorialIndex currentTutorialIndex = TutorialIndex.Invalid;

	public static THINQGameID GameID => THINQGameID.Awareness;

	/// <summary>
	/// The shared record on GameManager, reset in Init and filled in GenerateGameOverData.
	/// </summary>
	private ThinQGameScoreRecord EndGameResult => GameManager.instance.currentGameScoreRecord;

	internal bool tutorialMode => tutorialCounter < 1 && tutorialCounter != -1;
	/// <summary>
	/// Reads currentHole, so it is valid only after StartGame has assigned the hole.
	/// </summary>
	internal bool shouldIncrementTutorialCounter => GameManager.instance.currentGameMode == GameMode.Walkthrough || currentHole.holeNumber == 1;

	void Start()
	{
		Init();
	}

	/// <summary>
	/// base.Init runs first; then the score record is reset and stamped with the current time
	/// before the submit screen is spawned.
	/// </summary>
	protected override void Init()
	{
		base.Init();

		engine = FindObjectOfType<AwarenessEngine>();
		
		EndGameResult.Reset();
		EndGameResult.DatePlayed = DateTime.Now;
		
		ScreenStack.SpawnPersistentScreen<ScreenAwarenessSubmit>();
	}
	
	/// <summary>
	/// Rebuilds the hole table from scratch on each call.
	/// </summary>
	private void SetupCourseStates()
	{
		var entries = JsonManager.GetManagedEntries<AwarenessHoleEntry>();
		awarenessHoles = new Dictionary<int, AwarenessHoleEntry>();
		
		foreach(var entry in entries)
		{
			awarenessHoles[entry.Value.holeNumber] = entry.Value;
		}
	}
	
	/// <summary>
	/// Pausing freezes time, stops feedback and removes the tutorial screen. Unpausing acts only
	/// when GamePaused is set, so a second unpause does nothing.
	/// </summary>
	protected override void PauseGame(bool pause)
	{
		if (pause)
		{
			Time.timeScale = 0f;
			GamePaused = true;
			engine.Pause(true);
			engine.StopScoringFeedback();
			ScreenStack.DespawnPersistentScreen<ScreenTutorialHandler>();
			tutorialHandler = null;
			if (ScreenAwarenessSubmit.instance != null)
			{
				ScreenAwarenessSubmit.instance.Pause(GamePaused);
			}
		}
		else
		{
			if (GamePaused)
			{
				Time.timeScale = 1f;
				GamePaused = false;
				engine.Pause(false);
				if (ScreenAwarenessSubmit.instance != null)
				{
					ScreenAwarenessSubmit.instance.Pause(GamePaused);
				}

				// The tutorial screen was despawned on pause, so it is spawned and looked up again
				// and the last recorded tutorial is shown.
				ScreenStack.SpawnPersistentScreen<ScreenTutorialHandler>();
				tutorialHandler = FindObjectOfType<ScreenTutorialHandler>();
				HideTutorials();
				ShowTutorial(currentTutorialIndex);

				ScreenStack.SpawnPersistentScreen<ScreenAwarenessSubmit>();
				
				// Restores the submit UI to match the engine: scoring feedback, an enabled submit
				// button, or the flag wheel text.
				if (engine.AEState == AwarenessModeState.Inactive
				    && engine.CanSubmitAnswer)
				{
					engine.StartScoringFeedback();
				}
				else if (engine.AEState == AwarenessModeState.Answering
				         && engine.CanSubmitAnswer)
				{
					ScreenAwarenessSubmit.instance.SubmitButtonToggle(true);
				}
				else if (engine.AEState == AwarenessModeState.EditingFlag)
				{
					ScreenAwarenessSubmit.instance.SetFlagWheelText(true);
				}
			}
		}
	}

	/// <summary>
	/// The index is recorded only when a handler exists, so a tutorial requested while paused is
	/// not remembered.
	/// </summary>
	public void ShowTutorial(TutorialIndex index)
	{
		if (tutorialHandler != null)
		{
			currentTutorialIndex = index;

			tutorialHandler.ShowTutorial(index);
		}
	}
	
	public void HideTutorials()
	{
		if (tutorialHandler != null)
		{
			tutorialHandler.HideTutorials();
		}
	}
	
	/// <summary>
	/// The order matters: the hole table must exist before awarenessHoles is indexed, which throws
	/// if no hole matches currentGameHoleNumber, and the playable area must be set before SetState
	/// reads its transforms.
	/// </summary>
	protected override void StartGame()
	{
		base.StartGame();

		ScreenStack.SpawnPersistentScreen<ScreenTutorialHandler>();
		tutorialHandler = FindObjectOfType<ScreenTutorialHandler>();
		HideTutorials();
		
		SetupCourseStates();
		
		currentHole = awarenessHoles[GameManager.instance.currentGameHoleNumber];
		// The first entry of the hole's shotData is the opening shot.
		currentShot = JsonManager.GetEntry<AwarenessShotEntry>((int)currentHole.shotData[0]);
		
		ScreenStack.SpawnPersistentScreen<ScreenAwarenessSubmit>();
		
		engine.SetPlayableAreaPositions();
		
		// Tutorials are enabled only in Walkthrough mode or on hole 1; otherwise the counter stays
		// -1.
		if (shouldIncrementTutorialCounter)
		{
			tutorialCounter = 0;
		}

		SetState(currentShot);
		
		CourseScoreCard = new int[18];
		for (int i = 0; i < CourseScoreCard.Length; i++)
		{
			CourseScoreCard[i] = 0;
		}
		
		if (currentHole.holeNumber == 1)
		{
			mySoundControl.PlaySound(16,0f);
		}
		else
		{
			mySoundControl.PlaySound(46,0f);
		}
		
		// Holes 5 and 14 get a tree distance of 140.
		if (currentHole.holeNumber == 5 || currentHole.holeNumber == 14)
		{
			FindObjectOfType<TerrainQualityHelper>().SetTreeDistance(140f);
		}
	}

	/// <summary>
	/// Puts the camera at the current state's marker, or at TrainingMarker in training, shows the
	/// optional tutorial, plays the four countdown texts one after another, and only then starts
	/// the engine.
	/// </summary>
	public IEnumerator NextRound()
	{
		// Nothing happens for a finished game.
		if (GameOver)
		{
		}
		else
		{
			// Resets the camera locally so that placing its parent alone positions the view.
			gameCam.transform.localPosition = new Vector3(0f,0f,0f);
			gameCam.transform.localRotation = Quaternion.identity;
			ShowHoleOverview = false;
			if (TrainingMode)
			{
				gameCam.transform.parent.transform.position = TrainingMarker.position;
				gameCam.transform.parent.transform.rotation = TrainingMarker.rotation;
			}
			else
			{
				gameCam.transform.parent.transform.position = StateMarkers[CurrentState.StateMarkerNumber-1].position;
				gameCam.transform.parent.transform.rotation = StateMarkers[CurrentState.StateMarkerNumber-1].rotation;
				if (tutorialMode)
				{
					HideTutorials();
					ShowTutorial(TutorialIndex.Instr_Start);
					// Gives the start tutorial five seconds before the countdown.
					yield return new WaitForSeconds(5f);
				}
				else
				{
					HideTutorials();
				}
			}
			ScreenAwarenessSubmit.instance.SubmitButtonToggle(false);
			yield return StartCoroutine(ScreenAwarenessSubmit.instance.DoFeedbackTextBetter(ScreenAwarenessSubmit.instance.textReadyIn, "Anim_ReadyIn"));
			yield return StartCoroutine(ScreenAwarenessSubmit.instance.DoFeedbackTextBetter(ScreenAwarenessSubmit.instance.textThree, "Anim_Ready321"));
			yield return StartCoroutine(ScreenAwarenessSubmit.instance.DoFeedbackTextBetter(ScreenAwarenessSubmit.instance.textTwo, "Anim_Ready321"));
			yield return StartCoroutine(ScreenAwarenessSubmit.instance.DoFeedbackTextBetter(ScreenAwarenessSubmit.instance.textOne, "Anim_Ready321"));
			// While this is set, SetState ignores calls; EvaluateResults clears it.
			AwarenessModeRunning = true;
			engine.StartAwarenessMode();
		}
	}
	
	/// <summary>
	/// Does nothing while a round is running. A null entry ends the course, stateNumber 0 starts a
	/// training state, and a positive stateNumber builds the state from currentShot rather than
	/// from the argument; both callers here pass currentShot. A negative stateNumber only shifts
	/// CurrentState into LastState.
	/// </summary>
	public void SetState(AwarenessShotEntry shotEntry)
	{
		if (!AwarenessModeRunning)
		{
			TrainingMode = false;
			HideTutorials();
			CurrentStateScore = 0f;
			if (CurrentState != null)
			{
				LastState = CurrentState;
				if (LastState.StateNumber > 0)
				{
					GameStateResults.Add(LastState);
				}
			}
			
			if (shotEntry == null)
			{
				// end of course/game over
				NumberOfCoursePlays++;
				// For the final state, the last shot listed for the hole is used.
				CurrentState = new GameStateData((AwarenessShotEntry)JsonManager.GetEntry<AwarenessShotEntry>((int)currentHole.shotData[currentHole.shotData.Length-1]));
				GameOver = true;
				StartCoroutine(StateChangeFeedback());
			}
			else if (shotEntry.stateNumber == 0)
			{
				TrainingMode = true;
				// Training uses a blank shot entry with a fixed flag delay of 0.5 s and a display
				// time of 5 s.
				var trainingState = new AwarenessShotEntry();
			
				CurrentState = new GameStateData(trainingState);
				CurrentState.FlagDisplayDelay = 0.5f;
				CurrentState.FlagDisplayDuration = 5f;
				CurrentState.TimeToSubmit = 0d;
				engine.SetupAwarenessMode(engine.playableAreaLeftTransform.position.x, engine.playableAreaRightTransform.position.x, engine.playableAreaTopTransform.position.y, engine.playableAreaBottomTransform.position.y, CurrentState);
				StartCoroutine(StateChangeFeedback());
			}
			else if (shotEntry.stateNumber > 0)
			{
				CurrentState = new GameStateData(currentShot);
				CurrentState.TimeToSubmit = 0d;
				engine.SetupAwarenessMode(engine.playableAreaLeftTransform.position.x, engine.playableAreaRightTransform.position.x, engine.playableAreaTopTransform.position.y, engine.playableAreaBottomTransform.position.y, CurrentState);
				// GameOver stays true unless currentShot appears among the hole's shotData.
				GameOver = true;
			
				for (int i = 0; i < currentHole.shotData.Length; i++)
				{
					if (currentShot == currentHole.shotData[i].Get<AwarenessShotEntry>())
					{
						GameOver = false;
					}
				}
				StartCoroutine(StateChangeFeedback());
			}
		}
	}
	
	/// <summary>
	/// Picks feedback text from lastStateScore scaled to 0–100, for example 0.82 becomes 82,
	/// checked against the four trophy thresholds from highest to lowest. It then plays the
	/// animation for the transition from LastState to CurrentState, polling each frame until clips
	/// end. Finally it either finishes the hole or starts NextRound.
	/// </summary>
	private IEnumerator StateChangeFeedback()
	{
		currentTutorialIndex = TutorialIndex.Invalid;
		var fbText = ScreenGameHUD.instance.textPoorShot;
		int strokecount = 0;

		int soundID = 0;
		float soundVol = 1f;
		float soundDelay = 0f;
		float tempSS = (lastStateScore*100f);
		if(tempSS >= currentHole.trophyThreshold4)
		{
			fbText = ScreenGameHUD.instance.textSuperShot;
		}
		else if(tempSS >= currentHole.trophyThreshold3)
		{
			fbText = ScreenGameHUD.instance.textGreatShot;
		}
		else if(tempSS >= currentHole.trophyThreshold2)
		{
			fbText = ScreenGameHUD.instance.textGoodShot;
		}
		else if(tempSS >= currentHole.trophyThreshold1)
		{
			fbText = ScreenGameHUD.instance.textFairShot;
		}

		// No animation plays for the first state of a hole or for training states.
		if (LastState != null && CurrentState.StateNumber > 0)
		{
			if (CurrentState.StateNumber > LastState.StateNumber || GameOver)
			{
				// For marker 1 the index would be -1, so it falls back to the last landing marker.
				int landingMarker = CurrentState.StateMarkerNumber - 2 < 0 ? LandingMarkers.Length - 1 : CurrentState.StateMarkerNumber - 2;
				
				if (LandingMarkers[landingMarker] != null
					&& !GameOver)
				{
					LandAnim.transform.parent.transform.position = LandingMarkers[landingMarker].position;
					LandAnim.transform.parent.transform.rotation = LandingMarkers[landingMarker].rotation;
					
					mySoundControl.PlaySound(2,0.8f);
					DriveAnimBall.SetActive(true);
					// Outcome 1 plays a fat shot with one of sounds 16–18 (Random.Range excludes
					// its upper bound), and outcome 2 plays the full drive.
					if (outcome == 1)
					{
						DriveAnim.animation.Play("FatShotAnim");
						soundID = UnityEngine.Random.Range(16,19);
						soundVol = 0.75f;
						soundDelay = 1f;
					}
					else if (outcome == 2)
					{
						DriveAnim.animation.Play("DriveAnim");
						soundID = 15;
						soundVol = 1f;
						soundDelay = 1.8f;
					}
					mySoundControl.PlaySound(soundID,soundDelay,soundVol);
					while (DriveAnim.animation.isPlaying)
					{
						yield return null;
					}
					StartCoroutine(ScreenGameHUD.instance.DoFeedbackTextBetter(fbText, null, false));
					
					DriveAnimBall.SetActive(false);
					gameCam.transform.parent.transform.position = LandAnim.transform.parent.transform.position;
					gameCam.transform.parent.transform.rotation = LandAnim.transform.parent.transform.rotation;
					gameCam.animation.Play("CamLandAnim");
					LandAnimBall.SetActive(true);
					LandAnim.animation.Play("LandAnim");
					while (LandAnim.animation.isPlaying)
					{
						yield return null;
					}
					yield return new WaitForSeconds(2f);
					LandAnimBall.SetActive(false);
					// strokecount records whether the hole ended with one stroke or with an extra
					// gimme.
					strokecount = 1;
				}
				else if (GameOver)
				{
					int driveMarker = 0;
					int landMarker = 0;
					// A jump of two or more states at game over plays a fat shot, a landing and a
					// gimme.
					if (CurrentState.StateNumber - LastState.StateNumber >= 2)
					{
						// When holeNumber is above Count-1, the index is used without falling
						// back, so it must not be negative there.
						if (currentHole.holeNumber > awarenessHoles.Count - 1)
						{
							landMarker = CurrentState.StateMarkerNumber - 2;
						}
						else
						{
							landMarker = CurrentState.StateMarkerNumber - 2 < 0 ? DriveMarkers.Length - 1 : CurrentState.StateMarkerNumber - 2;
						}
						LandAnim.transform.parent.transform.position = DriveMarkers[landMarker].position;
						LandAnim.transform.parent.transform.rotation = DriveMarkers[landMarker].rotation;
						DriveAnimBall.SetActive(true);
						DriveAnim.animation.Play("FatShotAnim");
						mySoundControl.PlaySound(3,0.7f);
						while (DriveAnim.animation.isPlaying)
						{
							yield return null;
						}
						StartCoroutine(ScreenGameHUD.instance.DoFeedbackTextBetter(fbText, null, false));
						
						DriveAnimBall.SetActive(false);
						mySoundControl.PlaySound(15,0f);
						gameCam.transform.parent.transform.position = LandAnim.transform.parent.transform.position;
						gameCam.transform.parent.transform.rotation = LandAnim.transform.parent.transform.rotation;
						gameCam.animation.Play("CamLandAnim");
						LandAnimBall.SetActive(true);
						LandAnim.animation.Play("LandAnim");
						while (LandAnim.animation.isPlaying)
						{
							yield return null;
						}
						yield return new WaitForSeconds(2f);
						LandAnimBall.SetActive(false);
						strokecount = 2;
						StartCoroutine(ScreenGameHUD.instance.DoFeedbackTextBetter(ScreenGameHUD.instance.textGimme, null, false));
						mySoundControl.PlaySound(6,0.25f);
						yield return new WaitForSeconds(1.5f);
					}
					else
					{
						// Otherwise a chip shot plays from a drive marker for outcome 1 or a
						// landing marker for outcome 2, both at the same index.
						driveMarker = CurrentState.StateMarkerNumber - 2 < 0 ? DriveMarkers.Length - 1 : CurrentState.StateMarkerNumber - 2;
						if (outcome == 1)
						{
							strokecount = 2;
							ChipShotAnim.transform.parent.transform.position = DriveMarkers[driveMarker].position;
							ChipShotAnim.transform.parent.transform.rotation = DriveMarkers[driveMarker].rotation;
							ChipShotAnim.transform.parent.transform.localScale = DriveMarkers[driveMarker].localScale;
						}
						else if (outcome == 2)
						{
							strokecount = 1;
							ChipShotAnim.transform.parent.transform.position = LandingMarkers[driveMarker].position;
							ChipShotAnim.transform.parent.transform.rotation = LandingMarkers[driveMarker].rotation;
							ChipShotAnim.transform.parent.transform.localScale = LandingMarkers[driveMarker].localScale;
						}
						// Divides by the parent's x scale so the ball keeps one world size. For
						// example, a parent scale of 2 gives a local scale of 0.8, which is still
						// 1.6 in the world.
						float xyz = 1.6f / ChipShotAnim.transform.parent.transform.localScale.x;
						ChipShotAnimBall.transform.localScale = new Vector3(xyz, xyz, xyz);
						ChipShotAnimBall.SetActive(true);
						// The clip name includes the hole number, for example "ChipShot 3", so
						// each hole needs its own clip.
						ChipShotAnim.animation.Play("ChipShot " + LastState.HoleNumber);
						soundID = UnityEngine.Random.Range(4,6);
						mySoundControl.PlaySound(soundID,0f);
						while (ChipShotAnim.animation.isPlaying)
						{
							yield return null;
						}
						if (outcome == 2)
						{
							ChipShotAnimBall.SetActive(false);
							mySoundControl.PlaySound(7,0f);
						}
						StartCoroutine(ScreenGameHUD.instance.DoFeedbackTextBetter(fbText, null, false));
						yield return new WaitForSeconds(2f);
						ChipShotAnimBall.SetActive(false);
						if (outcome == 1)
						{
							StartCoroutine(ScreenGameHUD.instance.DoFeedbackTextBetter(ScreenGameHUD.instance.textGimme, null, false));
							mySoundControl.PlaySound(6,0.25f);
							yield return new WaitForSeconds(1.5f);
						}
					}
					ShowHoleOverview = true;
				}
			}
			else if (CurrentState.StateNumber == LastState.StateNumber)
			{
				mySoundControl.PlaySound(1,0.8f);
				DriveAnimBall.SetActive(true);
				DriveAnim.animation.Play("ShankAnim"+UnityEngine.Random.Range(1,3));
				while (DriveAnim.animation.isPlaying)
				{
					yield return null;
				}
				mySoundControl.PlaySound(UnityEngine.Random.Range(20,23));
				mySoundControl.PlaySound(UnityEngine.Random.Range(10,15),0.3f,0.5f);
				yield return StartCoroutine(ScreenGameHUD.instance.DoFeedbackTextBetter(fbText, null, false));
			}
		}
		// CalculateCourseScores must run before GenerateGameOverData, which reads
		// CourseTotalPercentage, and both must run before ShowHoleComplete copies the results.
		if (ShowHoleOverview)
		{
			// show hole overview screen
			int curHoleNum = LastState.HoleNumber;
			int trueStrokes = CourseScoreCard[curHoleNum-1];
			if (strokecount == 2)
			{
				trueStrokes--; // remove the extra stroke from the gimme
			}
			CalculateCourseScores();

			GenerateGameOverData();

			ScreenStack.DespawnPersistentScreen<ScreenGameHUD>();

			StartCoroutine(ShowHoleComplete());
		}		
		else
		{
			StartCoroutine(NextRound());
		}
	}

	/// <summary>
	/// Writes the trophy count and course percentages to GameManager, then waits one frame before
	/// the snapshot and another before loading the hole-complete screen.
	/// </summary>
	private IEnumerator ShowHoleComplete()
	{		
		GameManager.instance.lastGameTrophyCount = trophyCount;
		
		GameManager.instance.holeCompleteDict.Clear();
		
		GameManager.instance.holeCompleteDict[HoleCompleteIndex.GameScore] = CourseTotalPercentage;
		GameManager.instance.holeCompleteDict[HoleCompleteIndex.FlagSize] = CourseSizeTotalPercentage;
		GameManager.instance.holeCompleteDict[HoleCompleteIndex.FlagColor] = CourseColorTotalPercentage;
		GameManager.instance.holeCompleteDict[HoleCompleteIndex.FlagLocation] = CourseLocationTotalPercentage;
		GameManager.instance.holeCompleteDict[HoleCompleteIndex.FlagWindSpeed] = CourseWindSpeedTotalPercentage;
		
		yield return null;
		
		GameScreenSnapshot.instance.TakeHoleCompleteSnapshot();
		
		yield return null;
		
		GameManager.instance.LoadHoleComplete();
	}
	
	/// <summary>
	/// Sets every terrain object active or inactive as a group.
	/// </summary>
	public void ToggleTerrain(bool toggle)
	{
		for (int i = 0; i < terrainObjects.Length; i++)
		{
			terrainObjects[i].SetActive(toggle);
		}
	}
	
	#region Game Calculations
	/// <summary>
	/// Clearing AwarenessModeRunning first lets the next SetState through; outcome and
	/// lastStateScore are used later by DetermineNextState and StateChangeFeedback.
	/// </summary>
	public void EvaluateResults(GameStateData result)
	{
		AwarenessModeRunning = false;
		
		CurrentStateScore = CalculateStateScore(result);
		
		NumberOfStatePlays++;
		
		outcome = DetermineOutcome(CurrentStateScore);

		lastStateScore = CurrentStateScore;
		
		engine.StartScoringFeedback();
	}
	
	/// <summary>
	/// Values of 1 or less are read as fractions and converted to the score scale, including
	/// exactly 1. At or above trophyThreshold3 the result is 2, at or above trophyThreshold1 it is
	/// 1, and otherwise 0.
	/// </summary>
	private int DetermineOutcome(float score)
	{
		int result = 0;
		
		if (score <= 1f)
		{
			score = ThinQUtility.PercentageToScore(score);
		}
		
		if (score >= currentHole.trophyThreshold3)
		{
			result = 2;
		}
		else if (score >= currentHole.trophyThreshold1)
		{
			result = 1;
		}
		
		return result;
	}
	
	/// <summary>
	/// Each flag can earn 100 points: exact matches on colour (30), size (10) and wind (20), plus
	/// location points that fall off with distance. The result is points earned over points
	/// possible. For example, one perfect flag and one with only the colour right gives 130/200 =
	/// 0.65. A state with no flags gives 0/0, which is NaN.
	/// </summary>
	private float CalculateStateScore(GameStateData state)
	{
		float aX = 0f;
		float aY = 0f;
		float stateScore = 0f;
		float flagScore = 0f;
		float stateScoreMaxPerFlag = 0f;
		for (int i = 0; i < state.NumberOfFlags(); i++)
		{
			flagScore = 0f;
			stateScoreMaxPerFlag += (flagColorValue + flagSizeValue + flagWindSpeedValue + flagLocationValue);
			if (state.ChallengeFlags[i].FlagColor == state.AnswerFlags[i].FlagColor)
			{
				flagScore += flagColorValue;
			}
			if (state.ChallengeFlags[i].FlagSize == state.AnswerFlags[i].FlagSize)
			{
				flagScore += flagSizeValue;
			}
			if (state.ChallengeFlags[i].FlagWindSpeed == state.AnswerFlags[i].FlagWindSpeed)
			{
				flagScore += flagWindSpeedValue;
			}

			aX = Mathf.Pow((state.ChallengeFlags[i].FlagLocation.x-state.AnswerFlags[i].FlagLocation.x),2);
			aY = Mathf.Pow((state.ChallengeFlags[i].FlagLocation.y-state.AnswerFlags[i].FlagLocation.y),2);
			float distance = Mathf.Sqrt(aX + aY);

			if (distance <= minLocationDistance)
			{
				flagScore += flagLocationValue;
			}
			else if (distance <= maxLocationDistance)
			{
				float calcScore = 0;
				// The rounded score is used here, while CalculateCourseScores uses the unrounded
				// one, so totals can differ slightly.
				calcScore = GetRoundedDistanceScore(minLocationDistance, maxLocationDistance, distance, flagLocationValue);
				if (calcScore > 0f)
				{
					if (calcScore > flagLocationValue)
					{
						calcScore = flagLocationValue;
					}
					flagScore += calcScore;
				}
			}
			FlagScores[i] = flagScore;
			stateScore += flagScore;
		}

		if (stateScore < 0f)
		{
			stateScore = 0f;
		}
		
		stateScore = stateScore/stateScoreMaxPerFlag;
		return stateScore;
	}
	
	/// <summary>
	/// Computes scoreValue·(1 − sin(π/2·(d−min)/(max−min))), which falls from scoreValue at min to
	/// 0 at max. With min 3, max 100 and value 40, d = 51.5 is halfway, so 40·(1 − 0.7071) ≈
	/// 11.716.
	/// </summary>
	private float GetDistanceScore(int min, int max, float distance, int scoreValue)
	{
		float returnValue = (-1) * scoreValue * (Mathf.Sin(((Mathf.PI/2f)/(max-min))*(distance-min))-1f);
		return returnValue;
	}
	

	
	/// <summary>
	/// Rounds to three decimal places.
	/// </summary>
	private float GetRoundedDistanceScore(int min, int max, float distance, int scoreValue)
	{
		float returnValue = GetDistanceScore(min, max, distance, scoreValue);
		returnValue = Mathf.Round(returnValue*1000f)/1000f;
		return returnValue;
	}
	#endregion
	
	public void AnswerComparisonDone()
	{
	}
	
	#region Data Collection
	public void ContinueToNextState()
	{
		DetermineNextState();
	}
	
	/// <summary>
	/// Outcome 1 follows OC1 and outcome 2 follows OC2. Outcome 0 leaves currentShot unchanged and
	/// replays it. A null currentShot sends SetState to its end-of-course branch. The tutorial
	/// counter advances only on outcomes 1 and 2.
	/// </summary>
	private void DetermineNextState()
	{
		if (outcome == 1)
		{
			currentShot = (AwarenessShotEntry)JsonManager.GetEntry<AwarenessShotEntry>((int)CurrentState.OC1);
			
			if (shouldIncrementTutorialCounter)
			{
				tutorialCounter++;
			}
		}
		else if (outcome == 2)
		{
			currentShot = (AwarenessShotEntry)JsonManager.GetEntry<AwarenessShotEntry>((int)CurrentState.OC2);
			
			if (shouldIncrementTutorialCounter)
			{
				tutorialCounter++;
			}
		}
		
		SetState(currentShot);
	}
	#endregion
		
	/// <summary>
	/// The text animation is started and not awaited.
	/// </summary>
	public void PlaceFlagsAnim()
	{
		StartCoroutine(ScreenAwarenessSubmit.instance.DoFeedbackTextBetter(ScreenAwarenessSubmit.instance.textPlaceFlags, "Anim_Txt_PlaceFlags"));
	}
	
	// --Course/Game Score Calculated Here-- //
	private void CalculateCourseScores()
	{
		GameStateData curState;
		Array.Resize(ref HoleFlagColorScores, Mathf.Max(HoleFlagColorScores.Length, CourseScoreCard.Length));
		Array.Resize(ref HoleFlagSizeScores, Mathf.Max(HoleFlagSizeScores.Length, CourseScoreCard.Length));
		Array.Resize(ref HoleFlagWindSpeedScores, Mathf.Max(HoleFlagWindSpeedScores.Length, CourseScoreCard.Length));
		Array.Resize(ref HoleFlagLocationScores, Mathf.Max(HoleFlagLocationScores.Length, CourseScoreCard.Length));
		float tempColor = 0f;
		float sumColor = 0f;
		float[] sumHoleColor = new float[HoleFlagColorScores.Length];
		float tempSize = 0;
		float sumSize = 0f;
		float[] sumHoleSize = new float[HoleFlagSizeScores.Length];
		float tempWindSpeed = 0f;
		float sumWindSpeed = 0f;
		float[] sumHoleWindSpeed = new float[HoleFlagWindSpeedScores.Length];
		float tempLocation = 0f;
		float sumLocation = 0f;
		float[] sumHoleLocation = new float[HoleFlagLocationScores.Length];
		float tempScore = 0f;
		float sumScore = 0f;
		float aX = 0f;
		float aY = 0f;

		// Holes are 1-based and each result is indexed by HoleNumber-1. The per-hole arrays are
		// grown above to hold every hole on the score card.
		for (int k = 0; k < GameStateResults.Count; k++)
		{
			curState = GameStateResults[k];
			int curHoleNum = curState.HoleNumber - 1;
			for (int j = 0; j < curState.AnswerFlags.Length; j++)
			{
				sumColor += flagColorValue;
				sumHoleColor[curHoleNum] += flagColorValue;
				sumSize += flagSizeValue;
				sumHoleSize[curHoleNum] += flagSizeValue;
				sumWindSpeed += flagWindSpeedValue;
				sumHoleWindSpeed[curHoleNum] += flagWindSpeedValue;
				sumLocation += flagLocationValue;
				sumHoleLocation[curHoleNum] += flagLocationValue;
				sumScore += flagColorValue + flagSizeValue + flagWindSpeedValue + flagLocationValue;

				if (curState.ChallengeFlags[j].FlagColor == curState.AnswerFlags[j].FlagColor)
				{
					tempColor += flagColorValue;
					HoleFlagColorScores[curHoleNum] += flagColorValue;
					tempScore	+= flagColorValue;
				}
				if (curState.ChallengeFlags[j].FlagSize == curState.AnswerFlags[j].FlagSize)
				{
					tempSize += flagSizeValue;
					HoleFlagSizeScores[curHoleNum] += flagSizeValue;
					tempScore += flagSizeValue;
				}
				if (curState.ChallengeFlags[j].FlagWindSpeed == curState.AnswerFlags[j].FlagWindSpeed)
				{
					tempWindSpeed += flagWindSpeedValue;
					HoleFlagWindSpeedScores[curHoleNum] += flagWindSpeedValue;
					tempScore += flagWindSpeedValue;
				}
				
				aX = Mathf.Pow((curState.ChallengeFlags[j].FlagLocation.x-curState.AnswerFlags[j].FlagLocation.x),2);
				aY = Mathf.Pow((curState.ChallengeFlags[j].FlagLocation.y-curState.AnswerFlags[j].FlagLocation.y),2);
				float distance = Mathf.Sqrt(aX + aY);
				
				if (distance <= minLocationDistance)
				{
					tempLocation += flagLocationValue;
					HoleFlagLocationScores[curHoleNum] += flagLocationValue;
					tempScore += flagLocationValue;
				}
				else if (distance <= maxLocationDistance)
				{
					float calcScore = 0;
					calcScore = GetDistanceScore(minLocationDistance, maxLocationDistance, distance, flagLocationValue);
					if (calcScore > 0f)
					{
						if (calcScore > flagLocationValue)
						{
							calcScore = flagLocationValue;
						}
						tempLocation += calcScore;
						HoleFlagLocationScores[curHoleNum] += calcScore;
						tempScore += calcScore;
					}
				}
			}
		}
		
		if (GameStateResults.Count > 0)
		{
			tempColor = ThinQUtility.PercentageToScore(tempColor/sumColor);
			tempWindSpeed = ThinQUtility.PercentageToScore(tempWindSpeed/sumWindSpeed);
			tempSize = ThinQUtility.PercentageToScore(tempSize/sumSize);
			tempLocation = ThinQUtility.PercentageToScore(tempLocation/sumLocation);
			
			// Every hole slot is divided. A hole with no results gives 0/0, which is
			// NaN.
			for (int h = 0; h < HoleFlagWindSpeedScores.Length; h++)
			{
				HoleFlagWindSpeedScores[h] = ThinQUtility.PercentageToScore(HoleFlagWindSpeedScores[h]/sumHoleWindSpeed[h]);
				HoleFlagColorScores[h] = ThinQUtility.PercentageToScore(HoleFlagColorScores[h]/sumHoleColor[h]);
				HoleFlagSizeScores[h] = ThinQUtility.PercentageToScore(HoleFlagSizeScores[h]/sumHoleSize[h]);
				HoleFlagLocationScores[h] = ThinQUtility.PercentageToScore(HoleFlagLocationScores[h]/sumHoleLocation[h]);
			}
			tempScore = ThinQUtility.PercentageToScore(tempScore/sumScore);
			
			CourseTotalPercentage = tempScore;
			CourseColorTotalPercentage = tempColor;
			CourseSizeTotalPercentage = tempSize;
			CourseWindSpeedTotalPercentage = tempWindSpeed;
			CourseLocationTotalPercentage = tempLocation;
		}
		else
		{
			for (int h = 0; h < HoleFlagWindSpeedScores.Length; h++)
			{
				HoleFlagWindSpeedScores[h] = 100f;
				HoleFlagColorScores[h] = 100f;
				HoleFlagSizeScores[h] = 100f;
				HoleFlagLocationScores[h] = 100f;
			}
			CourseTotalPercentage = 100f;
			CourseColorTotalPercentage = 100f;
			CourseSizeTotalPercentage = 100f;
			CourseWindSpeedTotalPercentage = 100f;
			CourseLocationTotalPercentage = 100f;			
		}
	}

	/// <summary>
	/// Awards 0–4 trophies from the thresholds and averages the score with the stored one, so 60
	/// stored and 80 new gives 70. The stored trophy count is only ever raised, and the hole is
	/// marked completed once it has at least one trophy. Progress is then saved.
	/// </summary>
	private void UpdateHoleProgress(float score)
	{
		trophyCount = 0;
		if(score >= currentHole.trophyThreshold4)
		{
			trophyCount = 4;
		}
		else if(score >= currentHole.trophyThreshold3)
		{
			trophyCount = 3;
		}
		else if(score >= currentHole.trophyThreshold2)
		{
			trophyCount = 2;
		}
		else if(score >= currentHole.trophyThreshold1)
		{
			trophyCount = 1;
		}
		var holeProgress = GameManager.instance.currentHoleProgress;
		holeProgress.score = ((holeProgress.score + score) * 0.5f);
		
		if (holeProgress.trophyCount < trophyCount)
		{
			holeProgress.trophyCount = trophyCount;
		}
		
		if (holeProgress.trophyCount > 0)
		{
			holeProgress.completed = true;
		}
		
		GameManager.instance.SaveCurrentHoleProgress();
	}

	/// <summary>
	/// Fills the shared score record, with experience as the base game value plus a mode bonus,
	/// reports analytics, and saves the record as Base64 to prefs.
	/// </summary>
	private void GenerateGameOverData()
	{
		UpdateHoleProgress(CourseTotalPercentage);

		// Send Score to Hole Complete
		EndGameResult.score = CourseTotalPercentage;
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
