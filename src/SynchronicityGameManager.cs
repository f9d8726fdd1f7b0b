/*
 * Runs one hole of the rhythm-tapping game as a series of rounds, one for each shot entry listed
 * for the hole. Init loads the hole and its shots from JsonManager and builds one
 * SynchronicityResult per round. StartGame calls NextRound, which resets the camera and starts the
 * engine on the current round's result. When play ends, EndRound scores the round (or the whole
 * game on the last round), and DoFeedback plays the drive and landing animations before calling
 * NextRound again. After the final round, NextRound shows the hole-complete screen using totals
 * and trophies already written to GameManager.instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using p31.thinqjson3;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;

public class SynchronicityGameManager : OBROVIOGameManager
{
    /// <summary>
    /// Found in the scene by Init when not assigned in the inspector; StartEngine and Pause are
    /// called on it.
    /// </summary>
    public SynchronicityGameEngine engine;
    /// <summary>
    /// The last entry found during enumeration whose holeNumber matches GameManager's current game
    /// hole; if none matches it stays null and no shots load.
    /// </summary>
    internal SynchronicityHoleEntry currentHole;

    /// <summary>
    /// Zero before the first round and one-based after NextRound increments it, so the current
    /// round's result is GameResults[currentRoundNumber - 1].
    /// </summary>
    private int currentRoundNumber = 0;
    private List<SynchronicityShotEntry> shotList = new List<SynchronicityShotEntry>();
    /// <summary>
    /// Set by Init to the number of shot entries actually found; EndRound treats reaching it as the
    /// end of the game.
    /// </summary>
    private int numberOfRounds = 1;

    public int PreTickCount = 4;
	/// <summary>
	/// Window in seconds: a first tap whose offset from the tick's actual time is at most this
	/// counts as accurate.
	/// </summary>
	public float TickTapRange = 0.1f;

    /// <summary>
    /// Averaged over rounds and converted by ThinQUtility.PercentageToScore in UpdateGameScore,
    /// then used for hole progress and the saved record.
    /// </summary>
    private float gameScore = 0.0f;
    /// <summary>
    /// Output of the latest UpdateRoundScore call, between 0 and 1 because accuracy and consistency
    /// are at most 1 and the result is floored at 0.
    /// </summary>
    private float roundScore = 0.0f;

    /// <summary>
    /// Results of the most recent UpdateRoundScore call; every call overwrites them, including each
    /// pass of the loop in UpdateGameScore.
    /// </summary>
    internal int RoundSlowTapCount = 0;
    internal float RoundSlowTapTime = 0;
    internal int RoundFastTapCount = 0;
    internal float RoundFastTapTime = 0;
    internal int RoundExtraTapCount = 0;
    internal int RoundMissedTapCount = 0;
    internal float RoundConsistencyScore = 0;

    /// <summary>
    /// Totals across all rounds, rebuilt from zero by UpdateGameScore and copied into the
    /// hole-complete dictionary.
    /// </summary>
    internal int GameSlowTapCount = 0;
    internal float GameSlowTapTime = 0;
    internal int GameFastTapCount = 0;
    internal float GameFastTapTime = 0;
    internal int GameExtraTapCount = 0;
    internal int GameMissedTapCount = 0;
    internal float GameConsistencyScore = 0;

    /// <summary>
    /// One result per round in shot order; the engine fills it during play and it is scored
    /// afterwards.
    /// </summary>
    SynchronicityResult[] GameResults;
    SynchronicityResult currentGameResult;
    bool gameOver = false;

    /// <summary>
    /// True while DoFeedback's animations run; it is cleared only after that coroutine has already
    /// called NextRound.
    /// </summary>
    internal bool doingFeedback = false;
    public GameObject DriveAnim;
    public GameObject DriveAnimBall;
    public GameObject LandAnim;
    public GameObject LandAnimBall;

    public GameObject gameCam;

    public Transform gameCamHomePos;

    /// <summary>
    /// DoFeedback indexes this from 0 to 8, so it needs at least nine entries.
    /// </summary>
    public Transform[] LandingMarkers;

    public SoundControl mySoundControl;
    public GameObject[] terrainObjects;

    /// <summary>
    /// Records that PauseGame paused a playing sound, so unpausing resumes audio only in that case.
    /// </summary>
    private bool distractionPlaying = false;
    private bool paused = false;

    private int trophyCount;

    /// <summary>
    /// Live reference to the score record held by GameManager, so every write here lands in that
    /// shared record.
    /// </summary>
    private ThinQGameScoreRecord EndGameResult { get { return GameManager.instance.currentGameScoreRecord; } }

	private void Awake()
	{
		// A value of -1 asks Unity for the platform's default frame rate; EndRound sets it again.
		Application.targetFrameRate = -1;
	}

	// Use this for initialization
	void Start()
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();
        if (engine == null)
        {
            engine = FindObjectOfType<SynchronicityGameEngine>();

        }

        // Clears any earlier game's data from the shared record before stamping the start time.
        EndGameResult.Reset();
        EndGameResult.DatePlayed = DateTime.Now;

        Dictionary<int, SynchronicityHoleEntry> holeEntries = JsonManager.GetManagedEntries<SynchronicityHoleEntry>();
        foreach (KeyValuePair<int, SynchronicityHoleEntry> pair in holeEntries)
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
                // Shot ids that JsonManager cannot resolve are skipped, so the round count equals
                // the number of shots found.
                SynchronicityShotEntry entry = JsonManager.GetEntry<SynchronicityShotEntry>(currentHole.shotData[i].id);
                if (entry != null)
                {
                    shotList.Add(entry);
                }
            }
        }

        // With no shots found, the array is empty and numberOfRounds is zero, so NextRound never
        // starts a round.
        GameResults = new SynchronicityResult[shotList.Count];

        numberOfRounds = shotList.Count;

        for (int i = 0; i < shotList.Count; i++)
        {
            // Copies each shot's tempo, tick count and hidden or silent tick gaps into a fresh
            // result; assigning Tempo also sets tickTimeStep.
            GameResults[i] = new SynchronicityResult();
            GameResults[i].tickCount = shotList[i].totalTicks;
            GameResults[i].Tempo = shotList[i].tempo;
            GameResults[i].SilenceGaps = null;
            GameResults[i].invisibleTicks = shotList[i].hiddenTicks;
            GameResults[i].silentTicks = shotList[i].silentTicks;
        }

        currentRoundNumber = 0;
    }

    protected override void StartGame()
    {
        base.StartGame();
        NextRound();
    }

    /// <summary>
    /// Publishes the game totals and trophy count for the hole-complete screen, then takes the
    /// snapshot and loads that screen on later frames. GenerateGameOverData must run first so that
    /// gameScore and trophyCount are final.
    /// </summary>
    IEnumerator ShowHoleComplete()
    {
        GameManager.instance.lastGameTrophyCount = trophyCount;

        GameManager.instance.holeCompleteDict.Clear();
        GameManager.instance.holeCompleteDict[HoleCompleteIndex.GameScore] = gameScore;
        GameManager.instance.holeCompleteDict[HoleCompleteIndex.Consistency] = GameConsistencyScore;
        GameManager.instance.holeCompleteDict[HoleCompleteIndex.FastTapCount] = GameFastTapCount;
        GameManager.instance.holeCompleteDict[HoleCompleteIndex.FastTapTime] = GameFastTapTime;
        GameManager.instance.holeCompleteDict[HoleCompleteIndex.SlowTapCount] = GameSlowTapCount;
        GameManager.instance.holeCompleteDict[HoleCompleteIndex.SlowTapTime] = GameSlowTapTime;

        yield return null;

        GameScreenSnapshot.instance.TakeHoleCompleteSnapshot();

        yield return null;

        GameManager.instance.LoadHoleComplete();
    }

    private void NextRound()
    {
        // EndRound sets gameOver on the last round, so this branch runs from the final DoFeedback.
        if (gameOver)
        {
            ScreenStack.DespawnPersistentScreen<ScreenGameHUD>();
            StartCoroutine(ShowHoleComplete());
        }
        else
        {
            // Once every round has started and gameOver is still false, nothing happens.
            if (currentRoundNumber < numberOfRounds)
            {
                currentRoundNumber++;

                // Moves the camera's parent and the camera itself back to the home pose, undoing
                // DoFeedback's move to the landing marker.
                gameCam.transform.parent.transform.position = gameCamHomePos.transform.position;
                gameCam.transform.parent.transform.rotation = gameCamHomePos.transform.rotation;
                gameCam.transform.position = gameCamHomePos.position;
                gameCam.transform.rotation = gameCamHomePos.rotation;

                StartCoroutine(DoStartGame());
            }
        }
    }

    public void ToggleTerrain(bool toggle)
    {
        for (int i = 0; i < terrainObjects.Length; i++)
        {
            terrainObjects[i].SetActive(toggle);
        }
    }

    /// <summary>
    /// Clears screens and takes a snapshot over separate frames, hides the terrain for play, then
    /// hands the current round's result to the engine to fill with ticks and taps.
    /// </summary>
    IEnumerator DoStartGame()
    {
        ScreenStack.KillAll();
        yield return null;
        GameScreenSnapshot.instance.TakeSnapshot(true);
        yield return null;
        ScreenStack.ResetToState((ManagedEntryRef)1809728627);
        ToggleTerrain(false);
        yield return null;

        engine.StartEngine(GameResults[currentRoundNumber - 1]);
    }

    public void EndRound()
    {
		Application.targetFrameRate = -1;
		// On the last round the whole game is rescored, which leaves the Round fields holding that
		// round's values for DoFeedback; earlier rounds score only themselves.
		if (currentRoundNumber == numberOfRounds)
        {
            gameOver = true;
            UpdateGameScore();
            GenerateGameOverData();
        }
        else
        {
            UpdateRoundScore(GameResults[currentRoundNumber - 1], currentRoundNumber - 1);
        }

        // Restores the terrain that DoStartGame hid, before the feedback animations play.
        ToggleTerrain(true);
        GameScreenSnapshot.instance.Disable();

        // The tutorial screen is despawned only on the first game hole or in walkthrough mode.
        if ((GameManager.instance.currentGameHoleNumber == 1) || (GameManager.instance.currentGameMode == GameMode.Walkthrough))
        {
            ScreenStack.DespawnPersistentScreen<ScreenSynchronicityTutorial>();
        }

        StartCoroutine(DoFeedback());
    }

    IEnumerator DoFeedback()
    {
        doingFeedback = true;
        yield return null;

        ManagedEntryRef fbText = ScreenGameHUD.instance.textPoorShot;

        string appendString;
        int appendIndex;
        // A tie picks the short variant.
        if (RoundFastTapCount > RoundSlowTapCount)
        {
            appendString = "long";
            appendIndex = 1;
        }
        else
        {
            appendString = "short";
            appendIndex = 0;
        }

        // Scales to a 0 to 100 figure rounded to three decimals: a roundScore of 0.87654 gives
        // 87654, then 87.654.
        float score = Mathf.Round(roundScore * 100000) * 0.001f;

        string animString;
        int AnimNodeIndex;
        // Thresholds are checked from highest to lowest. The marker index is 0 for a hole in one
        // and 1 for four stars, then the pairs 2-3, 4-5 and 6-7 for three, two and one star (short
        // first, then long), and 8 below every threshold.
        if (score >= currentHole.trophyThreshold4)
        {
            if (score >= currentHole.holeInOneThreshold)
            {
                animString = "Land_hole_in_one";

                AnimNodeIndex = 0;
                fbText = ScreenGameHUD.instance.textSuperShot;
            }
            else
            {
                animString = "Land_4star";

                AnimNodeIndex = 1;
                fbText = ScreenGameHUD.instance.textSuperShot;
            }
        }
        else if (score >= currentHole.trophyThreshold3)
        {
            animString = "Land_3star_" + appendString;
            AnimNodeIndex = 2 + appendIndex;
            fbText = ScreenGameHUD.instance.textGreatShot;
        }
        else if (score >= currentHole.trophyThreshold2)
        {
            animString = "Land_2star_" + appendString;
            AnimNodeIndex = 4 + appendIndex;
            fbText = ScreenGameHUD.instance.textGoodShot;
        }
        else if (score >= currentHole.trophyThreshold1)
        {
            animString = "Land_1star_" + appendString;
            AnimNodeIndex = 6 + appendIndex;
            fbText = ScreenGameHUD.instance.textFairShot;
        }
        else
        {
            animString = "Land_1star_long";
            AnimNodeIndex = 8;
            fbText = ScreenGameHUD.instance.textPoorShot;
        }

        LandAnim.transform.parent.transform.position = LandingMarkers[AnimNodeIndex].transform.position;
        LandAnim.transform.parent.transform.rotation = LandingMarkers[AnimNodeIndex].transform.rotation;

        DriveAnimBall.SetActive(true);
        DriveAnim.animation.Play();

        // Picks a random sound index from 53 to 58, since Random.Range with ints excludes the
        // upper bound.
        mySoundControl.PlaySound(UnityEngine.Random.Range(53, 59), 0.8f, 1.0f);

        // Waits frame by frame until the drive clip stops, then holds half a second before
        // switching to the landing shot.
        while (DriveAnim.animation.isPlaying)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        DriveAnimBall.SetActive(false);

        // Moves the camera rig to the chosen landing marker so CamLandAnim plays relative to it.
        gameCam.transform.parent.transform.position = LandAnim.transform.parent.transform.position;
        gameCam.transform.parent.transform.rotation = LandAnim.transform.parent.transform.rotation;
        gameCam.animation.Play("CamLandAnim");

        LandAnimBall.SetActive(true);
        LandAnim.animation.Play(animString);

        while (LandAnim.animation.isPlaying)
        {
            yield return null;
        }

        // The feedback text runs as its own coroutine while this one waits two seconds.
        StartCoroutine(ScreenGameHUD.instance.DoFeedbackTextBetter(fbText));
        yield return new WaitForSeconds(2.0f);
        LandAnimBall.SetActive(false);

        gameCam.transform.parent.transform.position = gameCamHomePos.transform.position;
        gameCam.transform.parent.transform.rotation = gameCamHomePos.transform.rotation;
        gameCam.transform.position = gameCamHomePos.position;
        gameCam.transform.rotation = gameCamHomePos.rotation;

        // Starts the next round or, after the final round, the hole-complete flow.
        NextRound();

        doingFeedback = false;
    }

    /// <summary>
    /// Rescores every round from scratch and sums each round's outputs into the Game fields. It
    /// then averages score and consistency over the round count and converts both with
    /// ThinQUtility.PercentageToScore. Counts and times stay as sums, and with no rounds everything
    /// stays zero.
    /// </summary>
    public void UpdateGameScore()
    {
        gameScore = 0;
        GameConsistencyScore = 0;
        GameFastTapCount = 0;
        GameFastTapTime = 0;
        GameSlowTapCount = 0;
        GameSlowTapTime = 0;
        GameExtraTapCount = 0;
        GameMissedTapCount = 0;

        if (GameResults.Length > 0)
        {
            for (int i = 0; i < GameResults.Length; i++)
            {
                UpdateRoundScore(GameResults[i], i);
                gameScore += roundScore;
                GameConsistencyScore += RoundConsistencyScore;
                GameFastTapCount += RoundFastTapCount;
                GameFastTapTime += RoundFastTapTime;
                GameSlowTapCount += RoundSlowTapCount;
                GameSlowTapTime += RoundSlowTapTime;
                GameExtraTapCount += RoundExtraTapCount;
                GameMissedTapCount += RoundMissedTapCount;
            }

            gameScore = gameScore / GameResults.Length;
            gameScore = ThinQUtility.PercentageToScore(gameScore);

            GameConsistencyScore = GameConsistencyScore / GameResults.Length;
            GameConsistencyScore = ThinQUtility.PercentageToScore(GameConsistencyScore);
        }

    }

    /// <summary>
    /// Gives each tick a window of half a tick step on either side of its scheduled time, each
    /// window starting where the previous one ended, and matches taps into it. At tempo 60 the step
    /// is 1.0, so ticks at 1.0 and 2.0 get windows [0.5, 1.5) and [1.5, 2.5). Taps at 1.05 and 1.3
    /// make 1.05 the scored tap and 1.3 an extra, and a tick with no tap counts as missed.
    /// </summary>
    public void UpdateRoundScore(SynchronicityResult result, int roundIndex)
    {
        float accurateTaps = 0;
        int fastTaps = 0;
        float fastTapSum = 0;
        int slowTaps = 0;
        float slowTapSum = 0;
        int extraTaps = 0;
        int missedTaps = 0;

        bool hasBeenTapped = false;

        float diff;

        double startTime = 0;
        double endTime = 0;

		// Half of tickTimeStep, passed through ThinQUtility.RoundToSevenDecimals.
		double halfRange = ThinQUtility.RoundToSevenDecimals(result.tickTimeStep * 0.5f);

        float[] diffs = new float[result.ticks.Length];

		for(int i = 0; i < result.ticks.Length; i++)
        {
            if (i == 0)
            {
				startTime = result.ticks[i].tickTime - halfRange;
            }
            else
            {
                startTime = endTime;
            }

			endTime = result.ticks[i].tickTime + halfRange;

            hasBeenTapped = false;

            // Breaking on a tap past the window relies on taps being in time order; a tap exactly
            // at endTime is neither matched nor stops the loop.
            for (int j = 0; j < result.taps.Count; j++)
            {
                if (result.taps[j].tapTime >= startTime && result.taps[j].tapTime < endTime)
                {
                    // Offsets are measured from the tick's actual time, while windows use its
                    // scheduled tickTime.
                    diff = (float)(result.taps[j].tapTime - result.ticks[i].tickActualTime);

                    if (!hasBeenTapped)
                    {
                        hasBeenTapped = true;
                        // Only the first tap in a window is scored; later ones count only as
                        // extras.
                        diffs[i] = diff;
                        if (Mathf.Abs(diff) <= TickTapRange)
                        {
                            accurateTaps++;
                        }

                        if (diff < 0)
                        {
                            slowTaps++;
                            slowTapSum += diff;
                        }
                        else if (diff > 0)
                        {
                            fastTaps++;
                            fastTapSum += diff;
                        }
                    }
                    else
                    {
                        extraTaps++;
                    }
                }
                else if (result.taps[j].tapTime > endTime)
                {
                    break;
                }
            }

            if (hasBeenTapped == false)
            {
                missedTaps++;
                // Missed ticks add a zero offset to the deviation calculation.
                diffs[i] = 0.0f;
            }
        }

        // When there are no ticks, the result and the Round fields keep their earlier values.
        if (result.ticks.Length > 0)
        {

            result.accuracy = accurateTaps / result.ticks.Length;
            result.standardDeviation = ThinQUtility.WelfordSampleStandardDeviation(diffs);
            result.extraTaps = extraTaps;

            // Consistency is one minus the deviation as a fraction of half a step, and the score
            // loses 0.01 per extra tap, floored at zero. For example, accuracy 0.9, deviation 0.05
            // and step 1.0 give a consistency of 0.9, and two extras make 0.81 - 0.02 = 0.79.
            RoundConsistencyScore = 1.0f - (result.standardDeviation / (result.tickTimeStep / 2.0f));
            roundScore = result.accuracy * RoundConsistencyScore - (result.extraTaps * 0.01f);

            if (roundScore < 0)
            {
                roundScore = 0;
            }

            RoundFastTapCount = slowTaps;
            RoundFastTapTime = slowTapSum;

            RoundSlowTapCount = fastTaps;
            RoundSlowTapTime = fastTapSum;

            RoundExtraTapCount = extraTaps;
            RoundMissedTapCount = result.ticks.Length - (result.taps.Count - result.extraTaps);
        }
    }

    


    /// <summary>
    /// Freezes time and the engine, and pauses SoundControl's audio only if it was playing; an
    /// unpause with no earlier pause does nothing.
    /// </summary>
    protected override void PauseGame(bool pause)
    {
        if (pause)
        {
            Time.timeScale = 0.0f;
            paused = true;
            if (mySoundControl.audio.isPlaying)
            {
                mySoundControl.Pause(true);
                distractionPlaying = true;
            }
            engine.Pause(paused);
        }
        else
        {
            if (paused)
            {
                paused = false;

                if (distractionPlaying)
                {
                    mySoundControl.Pause(false);
                    distractionPlaying = false;
                }

                Time.timeScale = 1.0f;
                engine.Pause(paused);
            }
        }
    }

    /// <summary>
    /// Converts the score into 0 to 4 trophies using the hole's thresholds and merges it into the
    /// saved hole progress. The stored score becomes the average of the old and new scores (60 and
    /// 80 give 70), the trophy count only ever rises, and any trophy marks the hole completed.
    /// </summary>
    private void UpdateHoleProgress(float score)
	{
        trophyCount = 0;

        if (score >= currentHole.trophyThreshold4)
        {
            trophyCount = 4;
        }
        else if (score >= currentHole.trophyThreshold3)
        {
            trophyCount = 3;
        }
        else if (score >= currentHole.trophyThreshold2)
        {
            trophyCount = 2;
        }
        else if (score >= currentHole.trophyThreshold1)
        {
            trophyCount = 1;
        }

        HoleProgress progress = GameManager.instance.currentHoleProgress;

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

    /// <summary>
    /// Fills the shared score record for the finished game, adds base and mode experience, reports
    /// analytics and writes the record to prefs as Base64. It needs UpdateGameScore to have run
    /// first, and it sets the trophyCount that ShowHoleComplete later publishes.
    /// </summary>
    private void GenerateGameOverData()
    {
        UpdateHoleProgress(gameScore);

        EndGameResult.score = gameScore;
        EndGameResult.gameID = THINQGameID.Synchronicity;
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
