/*
 * Runs one hole of the attention game. Init loads the hole's JSON entry and its shot list,
 * SetupRound turns the next shot into an AttentionGameResult, and StartGame's coroutine hands that
 * result to the AttentionEngine. When the engine reports the round done through FinishedRound, the
 * round is scored from the result's match counts. A putt animation, sound and feedback text are
 * then picked by the hole's trophy thresholds, and EndGame records hole progress, fills the shared
 * score record and loads the hole-complete screen. GameResults and CurrentGameResultID are the
 * state every score and count helper reads, so SetupRound must run before StartGame and before any
 * count query.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AttentionGameManager : OBROVIOGameManager
{

	/// <summary>
	/// Receives the current result in StartAttentionEngine and supplies the score weights used by
	/// CalculateGameResultScore.
	/// </summary>
	public AttentionEngine myAttentionEngine;
	/// <summary>
	/// Set in FinishedRound and compared against the hole's trophy thresholds in RoundFeedback.
	/// </summary>
	private float currentRoundScore;
	/// <summary>
	/// Average of all round scores rounded to three decimals; it feeds hole progress, the score
	/// record and the hole-complete screen.
	/// </summary>
	private float currentGameScore;
	/// <summary>
	/// Both totals are filled only from the first result, by UpdateGameResults.
	/// </summary>
	private int totalMissedMatches;
	private int totalCombos;
	/// <summary>
	/// Its parent's Animation plays the putt clip chosen in RoundFeedback, and the camera tracks it
	/// while that clip runs.
	/// </summary>
	public GameObject PuttBall;
	public GameObject gameCam;

	/// <summary>
	/// Holds the TextMesh that DoFeedbackText writes to and animates.
	/// </summary>
	public GameObject FeedbackText;

    public SoundControl mySoundControl;
    
	private int currentRoundNumber;
	/// <summary>
	/// FinishedRound sets gameOver only when currentRoundNumber equals this value.
	/// </summary>
	private int numberOfRounds = 1;
	
	private AttentionGameResult currentGameResult;
	/// <summary>
	/// Gets one entry per setup call that builds a result; CurrentGameResultID is set to the index
	/// of the last one added.
	/// </summary>
	private List<AttentionGameResult> GameResults = new List<AttentionGameResult>();
	private int CurrentGameResultID;
	

	
	public bool roundOver;
	public bool gameOver;
	
	/// <summary>
	/// Set and cleared by PauseGame; resuming is ignored unless this is true.
	/// </summary>
	public bool GamePaused;
	
	/// <summary>
	/// Captured just before the zoom-to-ball animation so ResetCamRotation can ease back to it.
	/// </summary>
	private Quaternion CameraDefaultTransformRotation;
	
	/// <summary>
	/// Stays null when no JSON entry matches the current hole number; RoundFeedback and
	/// UpdateHoleProgress read its four thresholds.
	/// </summary>
	private AttentionHoleEntry currentHole;
	
	public GameObject[] terrainObjects;
	private List<AttentionShotEntry> shotList = new List<AttentionShotEntry>();
	/// <summary>
	/// Advanced by SetupRound whether or not a shot existed at that index.
	/// </summary>
	private int nextShotIndex;
	/// <summary>
	/// Set once the tutorial is removed at round end so that unpausing does not respawn it;
	/// DoTutorial clears it.
	/// </summary>
	private bool noMoreInstructions;
	
	/// <summary>
	/// Trophy count from 0 to 4, computed in UpdateHoleProgress and passed on to the record,
	/// analytics and hole-complete screen.
	/// </summary>
	private int trophyCount;
	
	/// <summary>
	/// Shared record owned by GameManager; Init resets it and GenerateGameOverData fills it.
	/// </summary>
	public ThinQGameScoreRecord EndGameResult {
		get {return GameManager.instance.currentGameScoreRecord;}
	}
	
	private void Awake () 
	{
		// A target of -1 asks Unity for the platform's default frame rate.
		Application.targetFrameRate = -1;
	}
	// Use this for initialization
	void Start () 
	{
		Init();
	}
	
	protected override void Init()
	{
		base.Init();
		
		// Reset before filling so that fields from an earlier game do not carry over.
		EndGameResult.Reset();
		EndGameResult.DatePlayed = System.DateTime.Now;
		
		GameResults = new List<AttentionGameResult>();
		
		// The first entry whose holeNumber equals the current game hole number wins; any later
		// duplicates are ignored.
		AttentionHoleEntries entries = (AttentionHoleEntries)JsonManager.GetJsonData(typeof(AttentionHoleEntries));
		if (entries != null && entries.entries != null) {
			for (int i = 0; i < entries.entries.Length; ++i)
			{
				if( entries.entries[i].holeNumber == GameManager.instance.currentGameHoleNumber ) {
					currentHole = entries.entries[i];
					break;
				}
			}
		}

		if( currentHole != null ) {
			// Each shot reference is resolved by id, and ids with no entry are skipped, so
			// shotList can be shorter than shotData.
			foreach (ManagedEntryRef item in currentHole.shotData) {
				AttentionShotEntry shot = JsonManager.GetEntry<AttentionShotEntry>(item.id);
				if( shot != null ) {
					shotList.Add(shot);
				}
			}
		}

		// Builds the result from shotList[0] now, so DoStartGame has a result to pass to the
		// engine.
		SetupRound();
	}
	
	protected override void OnCleanUp()
	{
        base.OnCleanUp();
	}
	
	public void EndGame()
	{
        roundOver = false;


        // The score must exist before GenerateGameOverData, which stores it and derives trophies
        // and hole progress from it.
        currentGameScore = CalculateGameScore();

        GenerateGameOverData();

        UpdateGameResults();
        
        ScreenStack.DespawnPersistentScreen<ScreenGameHUD>();

        StartCoroutine(ShowHoleComplete());
	}

    IEnumerator ShowHoleComplete() 
    {
        // trophyCount here is the value UpdateHoleProgress set during GenerateGameOverData.
        GameManager.instance.lastGameTrophyCount = trophyCount;
        GameManager.instance.holeCompleteDict.Clear();
        GameManager.instance.holeCompleteDict[HoleCompleteIndex.GameScore] = this.currentGameScore;
        GameManager.instance.holeCompleteDict[HoleCompleteIndex.MatchesMissed] = this.totalMissedMatches;
        GameManager.instance.holeCompleteDict[HoleCompleteIndex.Combos] = this.totalCombos;
        
        // One frame passes after the dictionary is filled, and another after the snapshot, before
        // the hole-complete screen is loaded.
        yield return null;

        GameScreenSnapshot.instance.TakeHoleCompleteSnapshot();

        yield return null;

        GameManager.instance.LoadHoleComplete();
    }
	
	public void SetupRound()
	{
        //  SO THIS IS WHERE THE ATTENTIONSHOTENTRY FROM THE JSON IS APPLIED AND PUT INTO rOUNDS!

        if (shotList != null && shotList.Count > nextShotIndex) {

            GameResults.Add(new AttentionGameResult());
            CurrentGameResultID = GameResults.Count - 1;
            
            // Game number, the 45-second limit and two conveyors are fixed; only the speed,
            // rotation and colour ranges come from the shot.
            GameResults[CurrentGameResultID].GameNumber = 1;
            GameResults[CurrentGameResultID].TimeLimit = 45.0f;
            GameResults[CurrentGameResultID].NumberOfConveyors = 2;
            // The array holds NumberOfConveyors empty slots; nothing in this method fills them.
            GameResults[CurrentGameResultID].ConveyorResults = new AttentionConveyorResult[GameResults[CurrentGameResultID].NumberOfConveyors];

            // RoundNumber takes the game hole number here, not a count of rounds.
            GameResults[CurrentGameResultID].RoundNumber = GameManager.instance.currentGameHoleNumber;
            GameResults[CurrentGameResultID].GameSpeed = (int)shotList[nextShotIndex].gameSpeed;
            GameResults[CurrentGameResultID].GamePieceRotationAngle = shotList[nextShotIndex].rotationAngle;
            GameResults[CurrentGameResultID].GamePieceRandomRotationMin = shotList[nextShotIndex].randomRotationMin;
            GameResults[CurrentGameResultID].GamePieceRandomRotationMax = shotList[nextShotIndex].randomRotationMax;
            GameResults[CurrentGameResultID].GamePieceRandomColorMin = shotList[nextShotIndex].randomColorMin;
            GameResults[CurrentGameResultID].GamePieceRandomColorMax = shotList[nextShotIndex].randomColorMax;

		}

        // Increments even when no shot was available, so the next call looks one index further.
        nextShotIndex++;
    }
	
	protected override void StartGame()
	{
		base.StartGame();
        // The base start runs first, then the coroutine that clears screens and launches the
        // engine.
        StartCoroutine(DoStartGame());
	}

    /// <summary>
    /// Builds a result from a fixed table of nine presets keyed by rnum and starts the engine at
    /// once; unlike SetupRound it also resets the round and pause flags. Any rnum outside 1 to 9
    /// leaves the AttentionGameResult defaults, such as GameSpeed 50 and RoundNumber 0.
    /// </summary>
    void OldSetupRound (int rnum) {
		gameOver = false;
		roundOver = false;
		
		
		GamePaused = false;
		
		GameResults.Add(new AttentionGameResult());
		CurrentGameResultID = GameResults.Count - 1;
		
		
		GameResults[CurrentGameResultID].GameNumber = 1;
		GameResults[CurrentGameResultID].TimeLimit = 45.0f;
		GameResults[CurrentGameResultID].NumberOfConveyors = 2;
		GameResults[CurrentGameResultID].ConveyorResults = new AttentionConveyorResult[GameResults[CurrentGameResultID].NumberOfConveyors];

		// Across the presets, speed climbs from 60 to 130 (presets 7 and 8 share 120) and the
		// rotation angle from 0 to 360. Random rotation ranges start at preset 3 and colour ranges
		// at preset 5, and their maxima then shrink.
		switch (rnum) {
		case (1):
		    
		    GameResults[CurrentGameResultID].RoundNumber = rnum;
		    GameResults[CurrentGameResultID].GameSpeed = 60;
		    GameResults[CurrentGameResultID].GamePieceRotationAngle = 0; 
		    GameResults[CurrentGameResultID].GamePieceRandomRotationMin = 0; 
		    GameResults[CurrentGameResultID].GamePieceRandomRotationMax = 0;
		    GameResults[CurrentGameResultID].GamePieceRandomColorMin = 0;
		    GameResults[CurrentGameResultID].GamePieceRandomColorMax = 0;
			break;
		case (2):
		    GameResults[CurrentGameResultID].RoundNumber = rnum;
		    GameResults[CurrentGameResultID].GameSpeed = 70;
		    GameResults[CurrentGameResultID].GamePieceRotationAngle = 0; 
		    GameResults[CurrentGameResultID].GamePieceRandomRotationMin = 0; 
		    GameResults[CurrentGameResultID].GamePieceRandomRotationMax = 0;
		    GameResults[CurrentGameResultID].GamePieceRandomColorMin = 0;
		    GameResults[CurrentGameResultID].GamePieceRandomColorMax = 0;
			break;
		case (3):
		    GameResults[CurrentGameResultID].RoundNumber = rnum;
		    GameResults[CurrentGameResultID].GameSpeed = 80;
		    GameResults[CurrentGameResultID].GamePieceRotationAngle = 60; 
		    GameResults[CurrentGameResultID].GamePieceRandomRotationMin = 1; 
		    GameResults[CurrentGameResultID].GamePieceRandomRotationMax = 16;
		    GameResults[CurrentGameResultID].GamePieceRandomColorMin = 0;
		    GameResults[CurrentGameResultID].GamePieceRandomColorMax = 0;
			break;
		case (4):
		    GameResults[CurrentGameResultID].RoundNumber = rnum;
		    GameResults[CurrentGameResultID].GameSpeed = 90;
		    GameResults[CurrentGameResultID].GamePieceRotationAngle = 90; 
		    GameResults[CurrentGameResultID].GamePieceRandomRotationMin = 1; 
		    GameResults[CurrentGameResultID].GamePieceRandomRotationMax = 12;
		    GameResults[CurrentGameResultID].GamePieceRandomColorMin = 0;
		    GameResults[CurrentGameResultID].GamePieceRandomColorMax = 0;
			break;
		case (5):
		    GameResults[CurrentGameResultID].RoundNumber = rnum;
		    GameResults[CurrentGameResultID].GameSpeed = 100;
		    GameResults[CurrentGameResultID].GamePieceRotationAngle = 120; 
		    GameResults[CurrentGameResultID].GamePieceRandomRotationMin = 1; 
		    GameResults[CurrentGameResultID].GamePieceRandomRotationMax = 8;
		    GameResults[CurrentGameResultID].GamePieceRandomColorMin = 1;
		    GameResults[CurrentGameResultID].GamePieceRandomColorMax = 8;
			break;
		case (6):
		    GameResults[CurrentGameResultID].RoundNumber = rnum;
		    GameResults[CurrentGameResultID].GameSpeed = 110;
		    GameResults[CurrentGameResultID].GamePieceRotationAngle = 180; 
		    GameResults[CurrentGameResultID].GamePieceRandomRotationMin = 1; 
		    GameResults[CurrentGameResultID].GamePieceRandomRotationMax = 6;
		    GameResults[CurrentGameResultID].GamePieceRandomColorMin = 1;
		    GameResults[CurrentGameResultID].GamePieceRandomColorMax = 4;
			break;
		case (7):
		    GameResults[CurrentGameResultID].RoundNumber = rnum;
		    GameResults[CurrentGameResultID].GameSpeed = 120;
		    GameResults[CurrentGameResultID].GamePieceRotationAngle = 240; 
		    GameResults[CurrentGameResultID].GamePieceRandomRotationMin = 1; 
		    GameResults[CurrentGameResultID].GamePieceRandomRotationMax = 4;
		    GameResults[CurrentGameResultID].GamePieceRandomColorMin = 1;
		    GameResults[CurrentGameResultID].GamePieceRandomColorMax = 3;
			break;
		case (8):
		    GameResults[CurrentGameResultID].RoundNumber = rnum;
		    GameResults[CurrentGameResultID].GameSpeed = 120;
		    GameResults[CurrentGameResultID].GamePieceRotationAngle = 300; 
		    GameResults[CurrentGameResultID].GamePieceRandomRotationMin = 1; 
		    GameResults[CurrentGameResultID].GamePieceRandomRotationMax = 3;
		    GameResults[CurrentGameResultID].GamePieceRandomColorMin = 1;
		    GameResults[CurrentGameResultID].GamePieceRandomColorMax = 2;
			break;
		case (9):
		    GameResults[CurrentGameResultID].RoundNumber = rnum;
		    GameResults[CurrentGameResultID].GameSpeed = 130;
		    GameResults[CurrentGameResultID].GamePieceRotationAngle = 360; 
		    GameResults[CurrentGameResultID].GamePieceRandomRotationMin = 1; 
		    GameResults[CurrentGameResultID].GamePieceRandomRotationMax = 2;
		    GameResults[CurrentGameResultID].GamePieceRandomColorMin = 1;
		    GameResults[CurrentGameResultID].GamePieceRandomColorMax = 1;
			break;
		}
				
		myAttentionEngine.SetupAttentionEngine();
		myAttentionEngine.StartAttentionEngine(GameResults[CurrentGameResultID]);
	}
	
	/// <summary>
	/// Called when a round ends. For hole 1 or walkthrough mode the tutorial is removed for good,
	/// and the terrain hidden in DoStartGame is shown again. The round score is computed before
	/// RoundFeedback reads it.
	/// </summary>
	public void FinishedRound()
	{

		if (GameManager.instance.currentGameHoleNumber == 1 ||
            GameManager.instance.currentGameMode == GameMode.Walkthrough) {

			ScreenStack.DespawnPersistentScreen<ScreenAttentionTutorial>();
			noMoreInstructions = true;
		}
		
		ToggleTerrain(true);
		
		GameScreenSnapshot.instance.Disable();
		roundOver = true;
		
		if (currentRoundNumber == numberOfRounds) {
			gameOver = true;
		}
		
		currentRoundScore = CalculateGameResultScore(CurrentGameResultID);

        StartCoroutine(RoundFeedback());
	
		}
		
	// show feedback text, describing shot, easy, hard, etc
	IEnumerator RoundFeedback()
	{
		// Volume 1 and no delay are used for every sound; the branches below only choose the sound
		// id.
		int soundID = 0;
		float soundVol = 1.0f;
		float soundDelay = 0.0f;
		
		PuttBall.SetActive(true);

		ManagedEntryRef fbText = ScreenGameHUD.instance.textOffTheGreen;
		
		CameraDefaultTransformRotation = gameCam.transform.rotation;
		gameCam.animation.Play("ZoomToBall");


		// Thresholds are checked from the highest down, so the first one met wins. For example, a
		// score between trophyThreshold2 and trophyThreshold3 gets GolfScore 3, the short-putt
		// text and sound 12. A score below threshold 1 still records GolfScore 4, the same as
		// threshold 1.
		if (currentRoundScore >= currentHole.trophyThreshold4) {
			GameResults[CurrentGameResultID].GolfScore = 1;
			PuttBall.transform.parent.animation.Play("PuttMake");
			fbText = ScreenGameHUD.instance.textGreatPutt;
			soundID = 42;
		 	}
    	else if (currentRoundScore >= currentHole.trophyThreshold3) {
    		GameResults[CurrentGameResultID].GolfScore = 2;
    		PuttBall.transform.parent.animation.Play("PuttMissHigh");
            fbText = ScreenGameHUD.instance.textLongPutt;
            soundID = 17;
	 		}
	  	else if (currentRoundScore >= currentHole.trophyThreshold2) {
            GameResults[CurrentGameResultID].GolfScore = 3;
           	PuttBall.transform.parent.animation.Play("PuttMissLow");
			fbText = ScreenGameHUD.instance.textShortPutt;
			soundID = 12;
	 		}
        else if( currentRoundScore >= currentHole.trophyThreshold1) {
	  		GameResults[CurrentGameResultID].GolfScore = 4;
	  		PuttBall.transform.parent.animation.Play("PuttMissStub");
	  		fbText = ScreenGameHUD.instance.textStubPutt;
	  		soundID = 12;
	  		}
        else {
	  		GameResults[CurrentGameResultID].GolfScore = 4;
	  		PuttBall.transform.parent.animation.Play("PuttMissLong");
	 		fbText = ScreenGameHUD.instance.textOffTheGreen;
	 		// Random.Range with int arguments excludes its upper bound, so this yields 0, 1 or 2
	 		// and picks one of three sounds.
	 		switch (Random.Range(0, 3)) 
	        {
		    case 0:
		        soundID = 9;
		        break;
		    case 1:
		        soundID = 10;
		        break;
		    case 2:
		        soundID = 11;
		        break;
		       };       
			}
		
		// wait a bit for effect
		
		yield return new WaitForSeconds (1.0f);
		
		
		// The camera is re-aimed at the ball every frame while the putt animation runs.
		while (PuttBall.transform.parent.animation.isPlaying)
		{
			gameCam.transform.LookAt(PuttBall.transform);
			yield return null;
		}
		yield return new WaitForSeconds(1.0f);
		
		
        // The sound plays only after the putt animation plus one more second.
        mySoundControl.PlaySound(soundID, soundDelay, soundVol);
		
		// Waits for the HUD's feedback text coroutine to finish before zooming out.
		yield return StartCoroutine(ScreenGameHUD.instance.DoFeedbackTextBetter(fbText, "Anim_TxtFeedback_Intention", false));

		gameCam.animation.Play("ZoomOut");
		// The rotation reset runs alongside the zoom-out; EndGame waits only for the zoom-out clip
		// to stop, not for the rotation to settle.
		StartCoroutine(ResetCamRotation());
		
		while (gameCam.animation.isPlaying) 
		{
			yield return null;
		}
		EndGame();
	}
	
	IEnumerator ResetCamRotation()
	{
		// Each frame moves the fraction deltaTime*3 of the way toward the stored rotation, about
		// 5% per frame at 60 fps, so the camera eases in gradually. After the loop, the rotation
		// is set to the exact stored value.
		while (gameCam.transform.rotation != CameraDefaultTransformRotation)
		{
			float t = Time.deltaTime * 3;
			gameCam.transform.rotation = Quaternion.Slerp(gameCam.transform.rotation, CameraDefaultTransformRotation, t);
			yield return null;
		}
		yield return null;
		gameCam.transform.rotation = CameraDefaultTransformRotation;
	}
	
	/// <summary>
	/// Sets every terrain object active or inactive; DoStartGame hides them before play and
	/// FinishedRound shows them again.
	/// </summary>
	public void ToggleTerrain(bool toggle)
	{
		for (int i = 0; i < terrainObjects.Length; ++i)
		{
			terrainObjects[i].SetActive(toggle);
		}
	}
	
	/// <summary>
	/// Writes the text into FeedbackText's TextMesh, shows it, plays the named clip or the default
	/// clip when anim is null, waits for it to stop, then hides it again.
	/// </summary>
	IEnumerator DoFeedbackText(string text, string anim = null)
	{
		
		TextMesh fb = FeedbackText.GetComponent("TextMesh") as TextMesh;
		fb.text = text;
		FeedbackText.SetActive(true);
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
		FeedbackText.SetActive(false);
	}
	
	/// <summary>
	/// The tutorial screen stays up after this; the 5 seconds only delay the engine start in
	/// DoStartGame. WaitForSeconds uses scaled time, so a pause that sets timeScale to 0 stretches
	/// the wait.
	/// </summary>
	IEnumerator DoTutorial()
	{
		ScreenStack.SpawnPersistentScreen<ScreenAttentionTutorial>();
		
		noMoreInstructions = false;
		yield return new WaitForSeconds(5.0f);
	}
	
	/// <summary>
	/// These wrappers read the current result and return 0 when its ID lies past the end of the
	/// list.
	/// </summary>
	public int GetCurrentRoundMatchCount()
	{
		return GetResultMatchCount(CurrentGameResultID);
	}
	
	public int GetCurrentRoundVerticalMatchCount()
	{
		return GetResultVerticalMatchCount(CurrentGameResultID);
	}
	
	public int GetCurrentRoundTotalPossibleMatches()
	{
		return GetResultTotalPossibleMatchCount(CurrentGameResultID);
	}
	
	private int GetResultMatchCount(int resultID)
	{
		int count = 0;
		if (resultID < GameResults.Count) {
			count = GameResults[resultID].MatchCount;
		}
        return count;
	}
	
	private int GetResultVerticalMatchCount(int resultID)
	{
		int count = 0;
		if (resultID < GameResults.Count) {
			count = GameResults[resultID].VerticalMatchCount;
		}
        return count;
	}
	
	/// <summary>
	/// Recomputes and stores TotalPossibleMatches as adjacent horizontal pairs plus the vertical
	/// total, then raises it to at least the matches actually found. For example, 5 possible with 4
	/// horizontal and 2 vertical found becomes 6, so possible minus found is never negative.
	/// </summary>
	private int GetResultTotalPossibleMatchCount(int resultID)
	{
		int count = 0;
		if (resultID < GameResults.Count) {
			GameResults[resultID].TotalPossibleMatches = GameResults[resultID].GetTotalPossibleHorizontalMatches() + GameResults[resultID].GetPossibleVerticalMatchesMissedTotal();
			if (GameResults[resultID].TotalPossibleMatches < GameResults[resultID].MatchCount + GameResults[resultID].VerticalMatchCount) {
				GameResults[resultID].TotalPossibleMatches = GameResults[resultID].MatchCount + GameResults[resultID].VerticalMatchCount;
			}
			count = GameResults[resultID].TotalPossibleMatches;
		}
        return count;
	}
	
	/// <summary>
	/// Sums the two- and three-combos of one result, or returns 0 when id is past the list.
	/// </summary>
	private int GetComboCount(int id)
	{
		int count = 0;
		if (id < GameResults.Count) {
			count += GameResults[id].ComboTwoCount;
			count += GameResults[id].ComboThreeCount;
		}
		return count;
	}
	
	/// <summary>
	/// Scores points earned against points possible. Each found match scores BaseMatchScore,
	/// vertical matches add VerticalMatchBonus, and combos add their bonuses, but the possible
	/// score counts base points only. With BaseMatchScore 10, VerticalMatchBonus 5 and
	/// ComboTwoBonus 20, 8 horizontal and 2 vertical matches with one two-combo and 12 possible
	/// give 130 against 120, a ratio near 1.08. Bonuses can push the ratio past 1, and the mapped
	/// score is clamped to 0..100.
	/// </summary>
	private float CalculateGameResultScore(int roundID)
	{
		float score = 0;
		if (roundID < GameResults.Count) {
			int playerScore = 0;
			playerScore += (GetResultMatchCount(roundID) + GetResultVerticalMatchCount(roundID)) * myAttentionEngine.BaseMatchScore;
			playerScore += GetResultVerticalMatchCount(roundID) * myAttentionEngine.VerticalMatchBonus;
			playerScore += GameResults[roundID].ComboTwoCount * myAttentionEngine.ComboTwoBonus;
			playerScore += GameResults[roundID].ComboThreeCount * myAttentionEngine.ComboThreeBonus;
	        int possibleScore = GetResultTotalPossibleMatchCount(roundID) * myAttentionEngine.BaseMatchScore;
	        // With no possible matches the score stays 0 and no division happens.
	        if (possibleScore > 0) {
				score = ThinQUtility.PercentageToScore((float)playerScore / (float)possibleScore);
			}
		}
        return Mathf.Clamp(score, 0.0f, 100.0f);
	}
	
	private float CalculateGameScore() 
	{
		float score = 0;
		if (GameResults.Count > 0) {
			for (int i = 0; i < GameResults.Count; i++) {
				score += CalculateGameResultScore(i);
			}
			// Averages the rounds and rounds to three decimals. For example, scores 80 and 84.6789
			// average 82.33945, which times 1000 rounds to 82339 and gives about 82.339.
			score = (Mathf.Round((score / GameResults.Count) * 1000.0f)) * 0.001f;
		}
        return Mathf.Clamp(score, 0.0f, 100.0f);
	}
	
	/// <summary>
	/// Reads only GameResults[0]. Missed matches are possible minus found, which stays at least 0
	/// because of the adjustment in GetResultTotalPossibleMatchCount.
	/// </summary>
	private void UpdateGameResults()
	{
			totalMissedMatches = GetResultTotalPossibleMatchCount(0) - 
									( GetResultMatchCount(0) + GetResultVerticalMatchCount(0) );
			totalCombos = GetComboCount(0);
	}
	
	/// <summary>
	/// Pausing freezes Unity time and the engine and, on hole 1 or in walkthrough mode, hides the
	/// tutorial. Resuming restores both and brings the tutorial back only while noMoreInstructions
	/// is false.
	/// </summary>
	protected override void PauseGame(bool pause)
	{
		if (pause) {
			Time.timeScale = 0;
			GamePaused = true;
			myAttentionEngine.Pause(true);
			if (GameManager.instance.currentGameHoleNumber == 1 || 
                GameManager.instance.currentGameMode == GameMode.Walkthrough) {
	    		ScreenStack.DespawnPersistentScreen<ScreenAttentionTutorial>();
	    	}
		}
		else if (GamePaused) {
			Time.timeScale = 1;
			GamePaused = false;
			myAttentionEngine.Pause(false);
	    	if (GameManager.instance.currentGameHoleNumber == 1 || 
                GameManager.instance.currentGameMode == GameMode.Walkthrough) {
	    		if (!noMoreInstructions) {
					ScreenStack.SpawnPersistentScreen<ScreenAttentionTutorial>();
				}
	    	}
		}
	}
	
	private void UpdateHoleProgress(float score)
	{
		// Uses the same four-threshold ladder as RoundFeedback, giving 0 to 4 trophies.
		trophyCount = 0;
		if( score >= currentHole.trophyThreshold4 ) {
			trophyCount = 4;	
		}
        else if (score >= currentHole.trophyThreshold3 ) {
			trophyCount = 3;
		}
        else if (score >= currentHole.trophyThreshold2 ) {
			trophyCount = 2;	
		}
        else if (score >= currentHole.trophyThreshold1 ) {
			trophyCount = 1;
		}
		
		HoleProgress progress = GameManager.instance.currentHoleProgress;
		// The stored score becomes the mean of the old and new scores, so 60 stored and 80 now
		// gives 70. The trophy count only ever rises, and any trophy marks the hole completed.
		progress.score = (progress.score + score) * 0.5f;
		if( progress.trophyCount < trophyCount ) {
			progress.trophyCount = trophyCount;
		}
        if (progress.trophyCount > 0) {
			progress.completed = true;
		}
		
		GameManager.instance.SaveCurrentHoleProgress();
	}

    /// <summary>
    /// Must run after currentGameScore is set. It also sets trophyCount, which the record and
    /// ShowHoleComplete read afterward.
    /// </summary>
    void GenerateGameOverData()
    {
        UpdateHoleProgress(currentGameScore);

        EndGameResult.score = currentGameScore;
        EndGameResult.gameID = THINQGameID.Attention;
        EndGameResult.gameMode = GameManager.instance.currentGameMode;
        EndGameResult.playerID = GameManager.instance.playerID;
        EndGameResult.holeNumber = GameManager.instance.currentHoleNumber;
        EndGameResult.gameHoleNumber = GameManager.instance.currentGameHoleNumber;
        EndGameResult.courseID = GameManager.instance.currentCourseID;
        EndGameResult.trophyCount = trophyCount;

        // Experience is the per-game base plus the amount GetModeExperience returns for the
        // current mode and CurrentModeFinishedCount.
        EndGameResult.experience = XPValues.individualGame;
        EndGameResult.experience += XPValues.GetModeExperience(GameManager.instance.currentGameMode, GameManager.instance.CurrentModeFinishedCount());

        GameManager.instance.SubmitGameScoreAnalytics(EndGameResult.score, trophyCount);

        // save game data for webplayer, because unity views don't have a life cycle in webplayer they don't
        // have onDestroy()
        GameSaveableData.instance.WriteSaveGameStringToPrefs(EndGameResult.ToBase64());
    }

	/// <summary>
	/// Screens are cleared, and one frame passes before the snapshot and another before the screen
	/// stack is reset and the terrain hidden. Then comes the optional tutorial wait, and only after
	/// that is the engine started on the current result.
	/// </summary>
	IEnumerator DoStartGame()
	{
		ScreenStack.KillAll();

        yield return null;

        GameScreenSnapshot.instance.TakeSnapshot(true);

        yield return null;

		ScreenStack.ResetToState((ManagedEntryRef)1809728627);

		// hide terrain
		ToggleTerrain(false);

        yield return null;
		
	    if (GameManager.instance.currentGameHoleNumber == 1 || GameManager.instance.currentGameMode == GameMode.Walkthrough) 
	    {
			yield return StartCoroutine(DoTutorial());
	    }
		myAttentionEngine.SetupAttentionEngine();
		myAttentionEngine.StartAttentionEngine(GameResults[CurrentGameResultID]);
	}
}

/// <summary>
/// Per-piece record read by the counting methods in AttentionGameResult; PieceNumber and PieceColor
/// start at -1 rather than 0.
/// </summary>
public class AttentionPieceAttributes
{
	public int PieceNumber = -1;
	public int PieceColor = -1;
	public float PieceRotation;
	public int PossibleVerticalMatchesMissed;
	public bool HasHorizontalMatch;
	public bool IsHorizontallyMatched;
	public bool IsVerticallyMatched;
	public int ComboNumber;
}

/// <summary>
/// Per-conveyor data; the counting methods read only ConveyedPieces and IsCheckingVericalMatches.
/// </summary>
public class AttentionConveyorResult
{
	public int[] Numbers;
    
    public List<AttentionPieceAttributes> ConveyedPieces;
    public bool IsCheckingVericalMatches;
    public int Speed;
	public int Direction;
}

/// <summary>
/// Per-round settings and tallies; SetupRound fills the settings, and the scoring methods read the
/// tallies.
/// </summary>
public class AttentionGameResult
{
	public AttentionConveyorResult[] ConveyorResults;
	
	public int NumberOfConveyors;
	
	public int TotalPossibleMatches;
	public int MatchCount;
	
	// false match count is total one person gets wrong, eg, more matches found than should have been
	public int FalseMatchCount;
	
	public int VerticalMatchCount;
	
	public int GameNumber;

	public int RoundNumber;
	
	public float TimeTaken;
	
	public float TimeLimit = 100.0f;
	
	public int GameSpeed = 50;

	public float GamePieceRotationAngle;

	public int GamePieceRandomRotationMin;
	public int GamePieceRandomRotationMax;

	public int GamePieceRandomColorMin;
	public int GamePieceRandomColorMax;
	
	public int ComboTwoCount;
	
	public int ComboThreeCount;

	public int GolfScore;
	
	/// <summary>
	/// Counts only conveyors that check vertical matches. A piece with no vertical, horizontal or
	/// possible horizontal match adds its PossibleVerticalMatchesMissed, a vertically matched piece
	/// adds 1, and other pieces add nothing. For example, pieces with missed counts 2 and 0 plus
	/// one vertically matched piece give 3.
	/// </summary>
	public int GetPossibleVerticalMatchesMissedTotal()
	{
		int retVal = 0;
		for (int i = 0; i < ConveyorResults.Length; i++) {
			if (ConveyorResults[i].IsCheckingVericalMatches) {
				for (int j = 0; j < ConveyorResults[i].ConveyedPieces.Count; j++) {
					if (!ConveyorResults[i].ConveyedPieces[j].IsVerticallyMatched && 
						!ConveyorResults[i].ConveyedPieces[j].IsHorizontallyMatched && 
						!ConveyorResults[i].ConveyedPieces[j].HasHorizontalMatch) {
						retVal = retVal + ConveyorResults[i].ConveyedPieces[j].PossibleVerticalMatchesMissed;
					}
					else if (ConveyorResults[i].ConveyedPieces[j].IsVerticallyMatched) {
						retVal++;
					}
				}
			}
		}
		return retVal;
	}
	
	/// <summary>
	/// Counts adjacent pairs with equal PieceNumber on each conveyor, so numbers 3,3,3,5 give 2
	/// pairs. A list of 0 or 1 pieces adds nothing, since the loop bound Count-1 is then at most 0.
	/// </summary>
	public int GetTotalPossibleHorizontalMatches()
	{
		int retVal = 0;
		
		for (int i = 0; i < ConveyorResults.Length; i++) {
			for (int j = 0; j < ConveyorResults[i].ConveyedPieces.Count - 1; j++) {
				if (ConveyorResults[i].ConveyedPieces[j].PieceNumber == ConveyorResults[i].ConveyedPieces[j+1].PieceNumber) {
					retVal++;
				}
			}
		}
		
		return retVal;
	}
}
