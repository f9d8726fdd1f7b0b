/*
 * Runs one Adaptability hole. Init finds the hole and shot data in the JSON entries, sets the time
 * limit, difficulty and starting score, loads the first maze, and initialises the controller. On
 * hole 1, StartGame spawns the HUDs and the legend instead of starting play; on later holes it
 * goes straight to StartGameForReal, whose DoStartGame resets the screens, fetches the HUD and
 * launches the ball. While running and unpaused, Update advances the timer and charges penalties
 * once the limit passes. MazeFinished loads each next maze until the last one, after which EndGame
 * clamps the score, records trophies and progress, and loads the hole-complete screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdaptabilityGameManager : OBROVIOGameManager
{
	/*				Private Members					*/
	private int currentMazeIndex = -1;
	/// <summary>
	/// gamePaused stops Update from counting time. tutorialDone tells PauseGame whether hole 1 is
	/// still waiting on the legend.
	/// </summary>
	private bool gamePaused, tutorialDone;
	public float gameScore;
	
	/// <summary>
	/// Starts at the shot's startingScore. Penalties subtract points and bonuses add them one for
	/// one, and the result is clamped to 0..100 only in CalculateScoring.
	/// </summary>
	internal float currentScore;
	/// <summary>
	/// Accumulates in Update across every maze of the shot while the timer runs.
	/// </summary>
	internal float totalTime;
	/// <summary>
	/// In seconds. Init treats the shot's timeLimit as minutes, so 3 becomes 180.
	/// </summary>
	internal float timeLimit;
	/// <summary>
	/// Seconds since the last overtime penalty; reset to 0 each time one fires.
	/// </summary>
	internal float penaltyTime;
	internal float penaltyTimeLimit;
	private int penalties, bonuses;
	/// <summary>
	/// Set when the first overtime penalty is charged and never cleared here, so that immediate
	/// penalty happens once per hole.
	/// </summary>
	private bool initialPenalty;
	/// <summary>
	/// Toggled by StartTimer and StopTimer. Update counts time only while this is true.
	/// </summary>
	internal bool timerRunning;
	private bool running;
	private int trophyCount;
	
	/* public members*/
	public AdaptabilityMazeManager mazeManager;
	public AdaptabilityMapManager mapManager;
	internal ScreenAdaptabilityHUD adaptabilityHUD;
	internal ScreenAdaptabilityLegend adaptabilityLegend;
	public AdaptabilitySoundControl soundControl;
	internal AdaptabilityController controller;
	
	internal AdaptabilityShotEntry currentShot;
	/// <summary>
	/// Filled by LoadCurrentShot from the JSON entries matching the current game hole number.
	/// </summary>
	internal AdaptabilityHoleEntry currentHole;
	
	//scoring modifiers
	public int deadEndPenalty = 2;
	public int waterPenalty = 2;
	public int sandPenalty = 1;
	/// <summary>
	/// Points charged for each overtime penalty.
	/// </summary>
	public int timeLimitPenalty = 1;
	/// <summary>
	/// Seconds between repeated overtime penalties after the first one.
	/// </summary>
	public float penaltyCountdownTime = 10.0f;

	/// <summary>
	/// Stays Invalid until Init finds shot data and copies its difficulty.
	/// </summary>
	public AdaptabilityDifficultyLevel currentDifficulty = AdaptabilityDifficultyLevel.Invalid;
	
	/*				Public Members					*/
	public delegate void UpdateTimerAction(float timerTime, float timeLimit, bool penaltyTime);
	public event AdaptabilityGameManager.UpdateTimerAction onUpdateTimerAction;
	
	/// <summary>
	/// DoPenalty forwards the y offset and edge flag to subscribers unchanged.
	/// </summary>
	public delegate void PenaltyAction(int amount, float yOffset = 0.5f, bool topEdge = false);
	public event AdaptabilityGameManager.PenaltyAction onPenaltyAction;
	
	public delegate void BonusAction(int amount, bool topEdge = false);
	public event AdaptabilityGameManager.BonusAction onBonusAction;
	
	/// <summary>
	/// Returns GameManager's shared record, so the field writes in Init and GenerateGameOverData go
	/// straight into that record.
	/// </summary>
	public ThinQGameScoreRecord EndGameResult
	{
		get
		{
			return GameManager.instance.currentGameScoreRecord;
		}
	}
	
	/*				Private Methods					*/
	public bool IsCurrentEndPoint(AdaptabilityFloorTile checkTile)
	{
		// Compares the tile's position with the end point of the maze manager's current start/end
		// pair.
		return checkTile.position.Equals(mazeManager.GetStartEndPair().endPoint);
	}

	public bool isLastMaze
	{
		get
		{
			// With 3 mazes in the shot, index 2 is the last.
			return currentMazeIndex == currentShot.mazes.Length - 1;
		}
	}

	private void DoUpdateTimerAction(float timerTime, float timeLimit, bool penaltyTime)
	{
		// Raises the event only if something has subscribed.
		if(onUpdateTimerAction != null)
		{
			onUpdateTimerAction(timerTime, timeLimit, penaltyTime);
		}
	}
	
	private void DoPenaltyAction(int amount, float yOffset = 0.5f, bool topEdge = false)
	{
		if(onPenaltyAction != null)
		{
			onPenaltyAction(amount, yOffset, topEdge);
		}
	}
	
	private void DoBonusAction(int amount, bool topEdge = false)
	{
		if(onBonusAction != null)
		{
			onBonusAction(amount, topEdge);
		}
	}
		
	private void Start()
	{
		Init();	
	}

	protected override void Init()
	{
		// Must run first, because everything below, including LoadNextMaze, reads currentShot.
		LoadCurrentShot();
		
		// Without shot data, the maze and controller setup is skipped, but the base init and the
		// record reset still run.
		if(currentShot != null)
		{
			// global stuff
			timeLimit = currentShot.timeLimit * 60.0f;
			currentDifficulty = currentShot.difficultyLevel;
			currentScore = currentShot.startingScore;
			
			// maze create
			LoadNextMaze(); 
			
			// create the controller
			controller = FindObjectOfType<AdaptabilityController>();
			// Uses the first AdaptabilityController found in the scene.
			controller.Init(this, mazeManager);
		}	//else we don't have initial shot data
			
		base.Init();
		
		// Clears the shared record before this game writes into it. DatePlayed is local time.
		EndGameResult.Reset();
		EndGameResult.DatePlayed = System.DateTime.Now;	
		penaltyTimeLimit = totalTime + penaltyCountdownTime;
		
		StartCoroutine(WaitToBlockScreen());
	}
	
	//give the HUD a quarter second to make sure it properly init'd to BlockScreen
	IEnumerator WaitToBlockScreen()
	{
		yield return new WaitForSeconds(0.251f);
		// Caches the HUD component so later code can call BlockScreen and SetScore on it.
		adaptabilityHUD = (ScreenAdaptabilityHUD)ScreenStack.SpawnPersistentScreen<ScreenAdaptabilityHUD>().gameObject.GetComponent(typeof(ScreenAdaptabilityHUD));
	}
	
	protected override void OnCleanUp()
	{
		base.OnCleanUp();
	}
	
	protected override void StartGame()
	{
		//initiate tutorial here
		base.StartGame(); //called when the popup is closed or
		
		// Hole 1 shows the legend and doesn't start play here. Other holes start at once.
		if(currentHole.holeNumber == 1)
		{
			ScreenStack.KillAll();
			ScreenStack.SpawnPersistentScreen<ScreenAdaptabilityHUD>();
			ScreenStack.SpawnPersistentScreen<ScreenGameHUD>();
		
			adaptabilityLegend = (ScreenAdaptabilityLegend)ScreenStack.SpawnPersistentScreen<ScreenAdaptabilityLegend>().gameObject.GetComponent(typeof(ScreenAdaptabilityLegend));
    		adaptabilityLegend.Init(this, true);
		}
		else
		{
			StartGameForReal();
		}
	}
	
	public void StartGameForReal()
	{
		// Setting this before unpausing makes PauseGame(false) take its normal branch, which
		// restores timeScale to 1 and resumes the controller.
		tutorialDone = true;
		
		PauseGame(false);
		
		// start the controller, tracking, and timer
    	mapManager.ZoomTheCamera(2.0f, true, true);
		StartCoroutine(DoStartGame());
	}
	
	private IEnumerator DoStartGame()
	{
		// get rid of the tutorial
		ScreenStack.KillAll();
		
		mapManager.ZoomTheCamera(2.0f, true, true);
		
		// Each yield waits one frame, so these screen changes happen on successive frames.
		yield return null; //wait a sec
		ScreenStack.ResetToState(ScreenLoader.ScreenRef.Screen_Low_Value);
		
		yield return null; //wait a sec
		adaptabilityHUD = (ScreenAdaptabilityHUD)ScreenStack.SpawnPersistentScreen<ScreenAdaptabilityHUD>().gameObject.GetComponent(typeof(ScreenAdaptabilityHUD));
		
		yield return null; //wait a sec
		adaptabilityHUD.BlockScreen(false);
		
		if(currentShot != null)
		{
			adaptabilityHUD.SetScore(currentScore, 1.0f);
			// Launches the ball from the current maze's start point at the shot's ball speed.
			controller.Go(mazeManager.GetStartEndPair().startDirectionalPoint, currentShot.ballSpeed, true);
		}
		else
			Debug.LogError("Could not find current shot data!");
		
		// Update does nothing until this is set, after the launch.
		running = true;
	}
	
	// loads the current shot based on the current hole number
	private void LoadCurrentShot()
	{
		Dictionary<int, AdaptabilityHoleEntry> holeEntries = JsonManager.GetManagedEntries<AdaptabilityHoleEntry>();
		// Scans every hole entry. If several match the hole number, the last one seen is used.
		foreach(KeyValuePair<int, AdaptabilityHoleEntry> entry in holeEntries)
		{
			if(entry.Value.holeNumber == GameManager.instance.currentGameHoleNumber)
			{
				currentHole = entry.Value;
			}
		}
		
		if(currentHole != null)
		{
			// Likewise, the last shot id that resolves becomes currentShot. Ids with no entry are
			// skipped.
			for(int i=0;i<currentHole.shotData.Length;i++)
			{
				AdaptabilityShotEntry entry = JsonManager.GetEntry<AdaptabilityShotEntry>(currentHole.shotData[i].id);
				if(entry != null)
				{
					currentShot = entry;
				}	
			}
		}
	}
	
	private void Update()
	{
		if(running && !gamePaused)
		{
			if(timerRunning)
			{
				totalTime += Time.deltaTime;
				// Below the limit, the HUD gets elapsed time against the limit. From the limit on,
				// it gets the countdown to the next penalty, with the flag set to true.
				if(totalTime < timeLimit)
				{
					DoUpdateTimerAction(totalTime, timeLimit, false);
				}// penalties are assessed after the time limit
				else
				{
					// initial penalty
					if(!initialPenalty)
					{
						// Example: with a 180 s limit, a 10 s countdown and a penalty of 1, one
						// point is charged at 180 s and another at about 190 s and 200 s, so
						// finishing at 205 s costs 3 points.
						initialPenalty = true;
						soundControl.PlaySound(AdaptabilitySoundEffects.Penalty);
						DoPenalty(timeLimitPenalty);
					}
					else
					{
						// penalties accumulate from here until the maze is completed
						penaltyTime += Time.deltaTime;
						if(penaltyTime >= penaltyCountdownTime)
						{
							penaltyTime = 0.0f;
							soundControl.PlaySound(AdaptabilitySoundEffects.Penalty);
							DoPenalty(timeLimitPenalty);
						}
						DoUpdateTimerAction(penaltyTime, penaltyCountdownTime, true);
					}
				}
			}
		}
	}
	
	public void StartTimer()
	{
		timerRunning = true;
	}
	
	public void StopTimer()
	{
		timerRunning = false;
	}
	
	/// <summary>
	/// Adds the points to the penalty tally, subtracts them from currentScore, then notifies
	/// listeners.
	/// </summary>
	public void DoPenalty(int penaltyAmount, float yOffset = 0.5f, bool topEdge = false)
	{
		penalties += penaltyAmount;
		currentScore -= penaltyAmount;
		DoPenaltyAction(penaltyAmount, yOffset, topEdge);
	}
	
	public void DoBonus(int bonusAmount, bool topEdge = false)
	{
		bonuses += bonusAmount;
		currentScore += bonusAmount;
		DoBonusAction(bonusAmount, topEdge);
	}
	
	public void MazeFinished()
	{
		// After the last maze this ends the game. Otherwise it loads the next maze and relaunches
		// the ball from that maze's start.
		if(isLastMaze)
			EndGame();
		else
		{
			LoadNextMaze();
			controller.Go(mazeManager.GetStartEndPair().startDirectionalPoint, currentShot.ballSpeed, true);
		}
	}

	private void LoadNextMaze()
	{
		// The index starts at -1, so the first call loads maze 0. mazes and startEndPoints are
		// read at the same index.
		currentMazeIndex++;
		mazeManager.LoadMaze(currentShot.mazes[currentMazeIndex].Get<AdaptabilityMazeObjectEntry>().adaptabilityMaze.Get<AdaptabilityMaze>(), currentShot.startEndPoints[currentMazeIndex]);
		// Walls are redrawn after the maze manager holds the new layout.
		mapManager.RedrawTheWalls();
	}

	protected override void PauseGame(bool pause)
	{
		gamePaused = pause;
		if(pause)
		{
			//remove all the crapZ
			Time.timeScale = 0.0f;	
			controller.Pause(true);
			
			// On hole 1 before the tutorial ends, the legend is removed while paused and respawned
			// on resume, and timeScale stays 0 until StartGameForReal.
			if(currentHole.holeNumber==1 && !tutorialDone)
			{
				ScreenStack.DespawnPersistentScreen<ScreenAdaptabilityLegend>();
			}
		}
		else
		{
			//show all the crapNo
			if(currentHole.holeNumber==1 && !tutorialDone)
			{
				adaptabilityHUD = (ScreenAdaptabilityHUD)ScreenStack.SpawnPersistentScreen<ScreenAdaptabilityHUD>().gameObject.GetComponent(typeof(ScreenAdaptabilityHUD));
				adaptabilityLegend = (ScreenAdaptabilityLegend)ScreenStack.SpawnPersistentScreen<ScreenAdaptabilityLegend>().gameObject.GetComponent(typeof(ScreenAdaptabilityLegend));
    			adaptabilityLegend.Init(this, true);
			}
			else
			{
				Time.timeScale = 1.0f;
				controller.Pause(false);
				adaptabilityHUD = (ScreenAdaptabilityHUD)ScreenStack.SpawnPersistentScreen<ScreenAdaptabilityHUD>().gameObject.GetComponent(typeof(ScreenAdaptabilityHUD));
			}
		}
	}
	
	private void CalculateScoring()
	{
		// Clamps to 0..100, then converts the fraction. A score of 112 becomes 100 and is passed
		// as 1.0; a score of -5 becomes 0.
		currentScore = currentScore < 0.0f ? 0.0f : currentScore;
		currentScore = currentScore > 100.0f ? 100.0f : currentScore; 
		
		gameScore = ThinQUtility.PercentageToScore(currentScore / 100.0f);
	}
	
	private void EndGame()
	{
		running = false;
		
		// Must come before GenerateGameOverData, which reads gameScore.
		CalculateScoring();
		GenerateGameOverData();	
		
		StartCoroutine(ShowHoleComplete());
	}
	
	private IEnumerator ShowHoleComplete()
	{
		GameManager.instance.lastGameTrophyCount = trophyCount;
		
		// Cleared first so entries from an earlier hole don't remain for the hole-complete screen.
		GameManager.instance.holeCompleteDict.Clear();
		GameManager.instance.holeCompleteDict[HoleCompleteIndex.GameScore] = (float)gameScore;
		GameManager.instance.holeCompleteDict[HoleCompleteIndex.Penalties] = (int)penalties;
		GameManager.instance.holeCompleteDict[HoleCompleteIndex.Bonuses] = (int)bonuses;
		GameManager.instance.holeCompleteDict[HoleCompleteIndex.TotalTime] = (float)totalTime;
		
		// Waits a second of scaled time, blocks the screen, then waits a frame each for the HUD
		// removal and the snapshot before loading hole complete.
		yield return new WaitForSeconds(1.0f);
		adaptabilityHUD.BlockScreen(true);
		ScreenStack.DespawnPersistentScreen<ScreenGameHUD>();
		yield return null;
		
		GameScreenSnapshot.instance.TakeHoleCompleteSnapshot();
		yield return null;
		
		GameManager.instance.LoadHoleComplete();	
	}
	
	private void UpdateHoleProgress(float score)
	{
		// decide on the number of trophies earned
		trophyCount = 0;
		// Thresholds are checked from the highest down, so the first one met wins. With thresholds
		// 20, 40, 60 and 80, a score of 65 earns 3 trophies and a score below 20 earns none.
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
		
		// save game hole progress score and trophies to player prefs
		HoleProgress holeProgress = GameManager.instance.currentHoleProgress;
		// The stored score becomes the mean of the old and new scores, so a stored 60 and a new 80
		// give 70.
		holeProgress.score = (holeProgress.score + score)/2.0f;
		// The saved trophy count only rises; a worse game never lowers it.
		if(holeProgress.trophyCount < trophyCount)
		{
			holeProgress.trophyCount = trophyCount;
		}
		// hole can only be considered complete if a trophy was earned
		if(holeProgress.trophyCount > 0)
		{
			holeProgress.completed = true;
		}
		
		GameManager.instance.SaveCurrentHoleProgress();
	}
	
	private void GenerateGameOverData()
	{
		
		// update our game progress status
		UpdateHoleProgress(gameScore);
		
		EndGameResult.score = gameScore;
		EndGameResult.gameID = THINQGameID.Adaptability;
		EndGameResult.gameMode = GameManager.instance.currentGameMode;
		EndGameResult.playerID= GameManager.instance.playerID;
		EndGameResult.holeNumber = GameManager.instance.currentHoleNumber;
		EndGameResult.gameHoleNumber = GameManager.instance.currentGameHoleNumber;
		EndGameResult.courseID = GameManager.instance.currentCourseID;
    	EndGameResult.trophyCount = trophyCount;
		EndGameResult.experience = XPValues.individualGame;
		// Experience is a base amount per game plus a mode amount that depends on how many times
		// the current mode has been finished.
		EndGameResult.experience += XPValues.GetModeExperience(GameManager.instance.currentGameMode, GameManager.instance.CurrentModeFinishedCount());
		
		GameManager.instance.SubmitGameScoreAnalytics(EndGameResult.score, trophyCount);
		
		// save game data to prefs
		GameSaveableData.instance.WriteSaveGameStringToPrefs(EndGameResult.ToBase64());
	}
}
