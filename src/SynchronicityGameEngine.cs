/*
 * Runs a rhythm-tapping round: Update advances a timer from the audio DSP clock, schedules and
 * plays each tick and records taps, while LateUpdate slides a fixed pool of tick indicators from
 * the right end to center to the left end and recycles them. StartEngine(SynchronicityResult)
 * waits a frame and shows the UI and the optional tutorial. It then calls SetupEngine, which
 * allocates the tick records, and StartEngine(), which resets counters and lays out the pool; they
 * must run in that order because the second fills the array the first creates. Each tick that
 * fires starts SetTicksTap, which later matches it against recorded taps, updates the streak and
 * shows tap feedback. The round ends once every tick has fired and the last used indicator has
 * left the timeline, which calls EndRound on the manager.
 */
using UnityEngine;
using System.Collections;

public class SynchronicityGameEngine : MonoBehaviour
{
    public SynchronicityGameManager syncManager;
    public SynchronicityDistractions distractionsManager;

    /// <summary>
    /// Round data read and written by every method: tick records, taps, step length, tempo and the
    /// silent and invisible gap tables; set in SetupEngine.
    /// </summary>
    private SynchronicityResult CurrentData;

    private bool engineRunning = false;

    private int frameCount = 0;

    /// <summary>
    /// Seconds of unpaused running time, built by summing DSP clock deltas, so ticks and taps are
    /// timed on the audio clock rather than on frame time.
    /// </summary>
    private double engineTimer = 0;
    /// <summary>
    /// Engine time at which the next tick fires; it starts one full start-to-center traversal after
    /// zero and grows by tickTimeStep per tick.
    /// </summary>
    private double nextTickTime = 0;
    private float actualTimeLimit = 0;
    /// <summary>
    /// Index of the next tick to fire; it starts at minus PreTickCount so count-in ticks fire
    /// without being written to the tick records.
    /// </summary>
    private int tickID = 0;

    public Transform[] TickIndicators;
    private SynchronicityTickDisplay[] TickDisplays;

    public Transform timelineEndLeft;
    public Transform timelineEndRight;

    public Color accurateColor;
    public Color closeColor;
    public Color mediumColor;
    public Color failColor;

    /// <summary>
    /// Width of one indicator, taken from the first indicator with a positive x scale; it sets both
    /// the timeline length in ticks and the travel distance.
    /// </summary>
    float tickSize = 0;

    /// <summary>
    /// Indicators form a ring: front is the next to leave past the left end, incoming the next to
    /// be revealed at the right end, and current the one snapped to center on the next tick. Each
    /// index wraps to 0 after the last slot.
    /// </summary>
    int frontTickIndicatorIndex = 0;
    /// <summary>
    /// Indicator holding the most recently assigned tick; the round ends once it passes the left
    /// end.
    /// </summary>
    int lastTickIndicatorIndex = 0;

    int currentTickIndicatorIndex = 0;

    int incomingTickIndex = 0;
    /// <summary>
    /// One-based tick counter checked against the gap tables; it starts at 1 minus PreTickCount so
    /// pre-ticks are not counted as round ticks.
    /// </summary>
    int incTick = 1;

    int numberOfVisibleTicks = 4;

    /// <summary>
    /// Next tick index handed to a recycled indicator; it is negative while pre-ticks are being
    /// assigned.
    /// </summary>
    int tickIndicatorTickID = 0;

    /// <summary>
    /// First tap not yet matched to a tick, so each search in SetTicksTap skips taps already used.
    /// </summary>
    int tapIndex = 0;

    [SerializeField]
    SynchronicityGolfStepHandler golfStepHandler;
    [SerializeField]
    GameObject timeLine;

    /// <summary>
    /// Set by Update when a tick fires and consumed in the same frame's LateUpdate, which snaps the
    /// current indicator to center and starts its tap check.
    /// </summary>
    bool didTick = false;

    float halfTimeStep;

    public Animation pulseBar;

    int streakCounter = 0;

    bool isPaused = false;

    TickGap[] gaps;

    /// <summary>
    /// Makes the running engine skip its first frame; LateUpdate clears it at the end of that
    /// frame.
    /// </summary>
    bool first = false;

    /// <summary>
    /// True once the tick sound is scheduled, so it is scheduled only once per tick.
    /// </summary>
    bool willTick;
    /// <summary>
    /// Cleared when the indicator holding the final tick is revealed, so no further indicators are
    /// activated.
    /// </summary>
    bool ticksRecycling = true;

    /// <summary>
    /// DSP clock value at the previous Update and the time elapsed between the two samples.
    /// </summary>
    double lastDSPTime;
    double dspDeltaTime;

	void Start ()
    {
        // Caches the display components and resets indicators to the origin; the timeline stays
        // hidden until a round starts.
        TickDisplays = new SynchronicityTickDisplay[TickIndicators.Length];

        for (int i=0; i<TickIndicators.Length; i++)
        {
            if (tickSize <= 0)
            {
                tickSize = TickIndicators[i].localScale.x;
            }

            TickIndicators[i].localPosition = new Vector3(0f, 0f, 0f);

            TickDisplays[i] = TickIndicators[i].GetComponent<SynchronicityTickDisplay>();
        }

        if (syncManager == null)
        {
            syncManager = FindObjectOfType<SynchronicityGameManager>();
        }

        timeLine.SetActive(false);
	}

    Vector3 tiNewPos = new Vector3(0f, 0f, 0f);
    Vector3 tiStartPos;
    Vector3 tiEndPos;


    void Update()
    {
        // The DSP clock is sampled every frame, even while paused or stopped, so the delta added
        // to engineTimer covers only the last frame and paused time is never counted.
        dspDeltaTime = AudioSettings.dspTime - lastDSPTime;
        lastDSPTime = AudioSettings.dspTime;

        if (engineRunning && !isPaused && !first)
        {
            frameCount++;
            engineTimer += dspDeltaTime;

            // Taps are recorded before the tick branches below, so a tap and a tick in the same
            // frame share one engineTimer value.
            if (InputEx.GetMouseButtonDown(0))
            {
                DidInput();
            }

            // The end branch needs every tick fired and the timer at least 0.45 of a step past the
            // final tick; it then waits until the indicator with the final tick has passed the
            // left end.
            if (tickID >= CurrentData.ticks.Length && engineTimer >= nextTickTime - (CurrentData.tickTimeStep * 0.55f))
            {
                if (TickIndicators[lastTickIndicatorIndex].localPosition.x < timelineEndLeft.localPosition.x)
                {
                    engineRunning = false;

                    // DESPAWN SCREENS
                    golfStepHandler.Hide();
                    timeLine.SetActive(false);

                    syncManager.EndRound();
                }
            }
            else if (!willTick && engineTimer + 0.2f >= nextTickTime)
            {
                // Prepare to sound a tick
                if (!TickDisplays[currentTickIndicatorIndex].silent)
                {
                    // Schedules the sound on the DSP clock at the exact tick moment; with
                    // engineTimer at 3.85 and nextTickTime at 4.0 it plays 0.15 s after the
                    // current DSP time, whatever the frame timing.
                    double tempDSP = AudioSettings.dspTime + (nextTickTime - engineTimer);
                    audio.PlayScheduled(tempDSP);
                }

                willTick = true;
            }
            else if (engineTimer >= nextTickTime)
            {
                // Negative tickID values are pre-ticks and past-the-end values have no record, so
                // only real ticks store their frame, measured time and planned time.
                if (tickID >= 0 && tickID < CurrentData.ticks.Length)
                {
                    // add the Tick
                    CurrentData.ticks[tickID].tickFrame = frameCount;
                    // The measured time is the timer at the frame that handles the tick, so it can
                    // trail tickTime by up to a frame; tap accuracy is measured against it.
                    CurrentData.ticks[tickID].tickActualTime = engineTimer;
                    CurrentData.ticks[tickID].tickTime = nextTickTime;
                }

                tickID++;

                // Sound Tick
                if (!TickDisplays[currentTickIndicatorIndex].silent)
                {
                    pulseBar.Play();
                }

                didTick = true;
                willTick = false;

                // Adding the step to the planned time, not to engineTimer, keeps frame lateness
                // from piling up across ticks.
                nextTickTime += CurrentData.tickTimeStep;
            }
        }
    }

    void LateUpdate()
    {
        if (engineRunning && !isPaused && !first)
        {
            golfStepHandler.NextGolfStep(engineTimer);

            // Despite its name this is a duration: the seconds an indicator takes to move from the
            // start position to center.
            float totalDist = CurrentData.tickTimeStep * numberOfVisibleTicks;

            float progress;

            // UI movement
            for (int i = 0; i < TickIndicators.Length; i++)
            {
                tiNewPos = TickIndicators[i].localPosition;

                // On the frame its tick fires, the current indicator is snapped exactly to center
                // and switched to moving out; its other axes keep their values.
                if (didTick && i == currentTickIndicatorIndex)
                {
                    // TAP
                    tiNewPos.x = 0;
                    TickDisplays[i].incoming = false;
                    TickDisplays[i].outgoing = true;
                }
                else
                {
                    // Position follows time, not frame steps. With a 0.5 s step and 5 visible
                    // ticks, totalDist is 2.5 s, so an incoming tick 1.25 s away gets progress 0.5
                    // and sits halfway between tiStartPos and center.
                    progress = Mathf.Abs((float)(TickDisplays[i].tickTime - engineTimer));

                    if (TickDisplays[i].incoming)
                    {
                        progress = Mathf.Clamp01(1f - (progress / totalDist));

                        tiNewPos = Vector3.Lerp(tiStartPos, Vector3.zero, progress);
                    }
                    else if (TickDisplays[i].outgoing)
                    {
                        progress = Mathf.Clamp01(progress / totalDist);

                        tiNewPos = Vector3.Lerp(Vector3.zero, tiEndPos, progress);
                    }
                }

                // Indicators that are neither incoming nor outgoing stay put at the start position
                // until activated.
                if (TickDisplays[i].incoming || TickDisplays[i].outgoing)
                {
                    TickIndicators[i].localPosition = tiNewPos;
                }
            }

            //Incoming Tick / "Reached Center"
            if (TickIndicators[frontTickIndicatorIndex].localPosition.x <= timelineEndLeft.localPosition.x)
            {
                // An indicator past the left end is hidden and, while ticks remain, moved back to
                // the start with the next tick index, its calculated time and a tap of -1 for
                // SetTicksTap; the front index advances either way.
                TickDisplays[frontTickIndicatorIndex].HideTap(false);
                TickDisplays[frontTickIndicatorIndex].HideTick();

                if (tickIndicatorTickID < CurrentData.ticks.Length)
                {
                    TickIndicators[frontTickIndicatorIndex].localPosition = tiStartPos;

                    TickDisplays[frontTickIndicatorIndex].tapIndex = -1;
                    TickDisplays[frontTickIndicatorIndex].silent = false;
                    TickDisplays[frontTickIndicatorIndex].invisible = false;

                    TickDisplays[frontTickIndicatorIndex].tickIndex = tickIndicatorTickID;
                    TickDisplays[frontTickIndicatorIndex].tickTime = CurrentData.ticks[tickIndicatorTickID].tickCalculatedTime;

                    TickDisplays[frontTickIndicatorIndex].incoming = false;
                    TickDisplays[frontTickIndicatorIndex].outgoing = false;

                    tickIndicatorTickID++;
                    TickDisplays[frontTickIndicatorIndex].preTick = false;

                    // The indicator given the final tick is flagged so the activation step below
                    // stops recycling when it reaches it.
                    if (tickIndicatorTickID == CurrentData.ticks.Length)
                    {
                        TickDisplays[frontTickIndicatorIndex].lastTick = true;
                    }

                    lastTickIndicatorIndex = frontTickIndicatorIndex;
                }

                if (frontTickIndicatorIndex == TickIndicators.Length - 1)
                {
                    frontTickIndicatorIndex = 0;
                }
                else
                {
                    frontTickIndicatorIndex++;
                }
            }

            //Start activation on slot
            if (TickIndicators[incomingTickIndex].localPosition.x <= timelineEndRight.localPosition.x && ticksRecycling)
            {
                // When the incoming indicator crosses the right end it is revealed with its silent
                // and invisible flags, and the next slot starts moving, so indicators enter one
                // after another.
                bool isInvisible = false;
                bool isSilent = false;

                if (TickDisplays[incomingTickIndex].lastTick)
                {
                    ticksRecycling = false;                    
                }

                gaps = CurrentData.silentTicks;
                if (gaps != null && gaps.Length > 0)
                {
                    for (int i = 0; i < gaps.Length; i++)
                    {
                        // A gap covers ticks startTick through startTick + tickDuration - 1;
                        // startTick 5 with tickDuration 3 silences ticks 5, 6 and 7. Overlapping
                        // gaps set the same flag.
                        if (incTick >= gaps[i].startTick &&
                            incTick < gaps[i].startTick + gaps[i].tickDuration)
                        {
                            isSilent = true;
                        }
                    }
                }

                // The final tick is never made invisible.
                if (!TickDisplays[incomingTickIndex].lastTick)
                {
                    gaps = CurrentData.invisibleTicks;
                    if (gaps != null && gaps.Length > 0)
                    {
                        for (int i = 0; i < gaps.Length; i++)
                        {
                            if (incTick >= gaps[i].startTick &&
                                incTick < gaps[i].startTick + gaps[i].tickDuration)
                            {
                                isInvisible = true;
                            }
                        }
                    }
                }

                TickDisplays[incomingTickIndex].ShowTick(isSilent, isInvisible);

                TickDisplays[incomingTickIndex].HideTap(false);

                incTick++;

                if (incomingTickIndex == TickIndicators.Length - 1)
                {
                    incomingTickIndex = 0;
                }
                else
                {
                    incomingTickIndex++;
                }

                TickDisplays[incomingTickIndex].incoming = true;
            }

            // TICK OCCURANCE
            if (didTick)
            {
                didTick = false;

                // Starts the tap check for the indicator that just fired; the index advances here,
                // after the movement loop, so that loop snaps the right indicator.
                StartCoroutine(SetTicksTap(currentTickIndicatorIndex, syncManager.TickTapRange));

                if (currentTickIndicatorIndex == TickIndicators.Length - 1)
                {
                    currentTickIndicatorIndex = 0;
                }
                else
                {
                    currentTickIndicatorIndex++;
                }
            }
        }

        // Cleared after the running checks, so exactly one frame is skipped.
        if (first)
        {
            first = false;
        }
    }

    public void Pause(bool pause)
    {
        // Pause requests are ignored while the manager is doing feedback. Unpausing shows the UI
        // at once but resumes counting only after this frame ends; the tutorial follows the
        // hole-1-or-walkthrough rule used at start.
        if (!syncManager.doingFeedback)
        {
            if (pause)
            {
                golfStepHandler.Hide();
                timeLine.SetActive(false);

                isPaused = true;

                // Tutorial
                if (GameManager.instance.currentGameHoleNumber == 1 ||
                    GameManager.instance.currentGameMode == GameMode.Walkthrough)
                {
                    ScreenStack.DespawnPersistentScreen<ScreenSynchronicityTutorial>();
                }
            }
            else
            {
                golfStepHandler.Show();
                timeLine.SetActive(true);
                StartCoroutine(UnpauseWait());

                // Tutorial
                if (GameManager.instance.currentGameHoleNumber == 1 ||
                    GameManager.instance.currentGameMode == GameMode.Walkthrough)
                {
                    ScreenStack.SpawnPersistentScreen<ScreenSynchronicityTutorial>();
                }
            }
        }
    }

    IEnumerator UnpauseWait()
    {
        yield return new WaitForEndOfFrame();

        // Resetting here makes the first delta after unpausing start from the end of this frame.
        lastDSPTime = AudioSettings.dspTime;

        isPaused = false;
    }

    IEnumerator SetTicksTap(int tickdisplayid, float range)
    {
        // The tick index is read before waiting because the indicator can be recycled with a new
        // index meanwhile; after range seconds an invisible tick is revealed and a tap is sought.
        int tickid = TickDisplays[tickdisplayid].tickIndex;

        yield return new WaitForSeconds(range);

        if (TickDisplays[tickdisplayid].invisible)
        {
            TickDisplays[tickdisplayid].ShowTick();
        }

        if (tickid >= 0 && tickid < CurrentData.ticks.Length)
        {
            float tapoffset = 0;
            bool accurate = false;

            double preTickTime;

            // The window runs from half a step after the previous planned tick to half a step
            // after this one; the first tick starts half a step before itself. With a 0.5 s step
            // and ticks at 3.5 and 4.0, it is 3.75 to 4.25.
            if (tickid == 0)
            {
                preTickTime = CurrentData.ticks[tickid].tickTime - halfTimeStep;
            }
            else
            {
                preTickTime = CurrentData.ticks[tickid - 1].tickTime + halfTimeStep;
            }

            double postTickTime = CurrentData.ticks[tickid].tickTime + halfTimeStep;

            // The first tap inside the window is taken and becomes the new search start. It counts
            // as accurate when within range of the measured tick time; with range 0.1, tick 4.02
            // and tap 3.95, the offset is -0.07, so it is accurate.
            for (int i = tapIndex; i < CurrentData.taps.Count; i++)
            {
                tapoffset = (float)(CurrentData.taps[i].tapTime - CurrentData.ticks[tickid].tickActualTime);

                if (CurrentData.taps[i].tapTime >= preTickTime &&
                    CurrentData.taps[i].tapTime < postTickTime)
                {
                    if (Mathf.Abs(tapoffset) <= range)
                    {
                        accurate = true;
                    }

                    tapIndex = i;
                    TickDisplays[tickdisplayid].tapIndex = i;
                    break;
                }
            }

            // With no tap yet, it waits until about half a step after the tick and searches again;
            // a tap found then is shown but never counts as accurate.
            if (TickDisplays[tickdisplayid].tapIndex < 0)
            {
                yield return new WaitForSeconds(halfTimeStep - range);

                for (int i = tapIndex; i < CurrentData.taps.Count; i++)
                {
                    tapoffset = (float)(CurrentData.taps[i].tapTime - CurrentData.ticks[tickid].tickActualTime);

                    if (CurrentData.taps[i].tapTime >= preTickTime &&
                        CurrentData.taps[i].tapTime < postTickTime)
                    {
                        tapIndex = i;
                        TickDisplays[tickdisplayid].tapIndex = i;
                        break;
                    }
                }
            }

            // Any tick without an accurate tap, missed ones included, resets the streak; every
            // tenth consecutive accurate tick shows the streak text.
            if (accurate)
            {
                streakCounter++;
            }
            else
            {
                streakCounter = 0;
            }

            if (streakCounter % 10 == 0 && streakCounter > 0)
            {
                StartCoroutine(DoStreakText());
            }
            
            // Feedback appears only when a tap was matched, using that tap's offset from the tick.
            if (TickDisplays[tickdisplayid].tapIndex >= 0 &&
                TickDisplays[tickdisplayid].tapIndex < CurrentData.taps.Count)
            {
                TickDisplays[tickdisplayid].ShowTap(halfTimeStep, tapoffset, accurate);
            }
        }
    }

    IEnumerator DoStreakText()
    {
        // Shows the streak banner with the count read now and hides it once its animation stops
        // playing.
        golfStepHandler.steps.StreakFeedback.gameObject.SetActive(true);
        golfStepHandler.steps.StreakFeedback.SetText("SRKSTRK", streakCounter.ToString());

        while (golfStepHandler.steps.StreakFeedback.animation.isPlaying)
        {
            yield return null;
        }

        golfStepHandler.steps.StreakFeedback.gameObject.SetActive(false);
    }

    void SetupEngine(SynchronicityResult newData)
    {
        CurrentData = newData;

        // Half a step is the tap window radius used by SetTicksTap.
        halfTimeStep = ThinQUtility.RoundToSevenDecimals(CurrentData.tickTimeStep * 0.5f);

        for (int i = 0; i < TickIndicators.Length; i++)
        {
            // Puts every indicator at this object's world position; StartEngine then sets their
            // local positions.
            TickIndicators[i].position = transform.position;
        }

        // Round length includes pre-ticks: at tempo 120 a beat is 0.5 s, so 16 ticks plus 4
        // pre-ticks give 10 s. It drives golf step timing and the distraction loop.
        float beatSeconds = 60f / CurrentData.Tempo;
        int ticknum = CurrentData.tickCount;
        actualTimeLimit = ((ticknum + syncManager.PreTickCount) * beatSeconds); // Total duration Synchronicity will run.

        streakCounter = 0;

        golfStepHandler.SetupGolfStepTiming(actualTimeLimit);

        // A new tick array is created for every round, replacing earlier records in the result.
        CurrentData.ticks = new SynchronicityTick[ticknum];

        for (int i = 0; i < CurrentData.ticks.Length; i++)
        {
            CurrentData.ticks[i] = new SynchronicityTick();
        }
    }

    public void StartEngine(SynchronicityResult newData)
    {
        StartCoroutine(DoStart(newData));
    }

    IEnumerator DoStart(SynchronicityResult newData)
    {
        // Waits a frame before showing the UI; on hole 1 or in walkthrough mode the tutorial gets
        // 5 s before setup. The engine starts running 0.25 s after StartEngine, with its first
        // frame skipped.
        yield return null;

        golfStepHandler.Show();
        timeLine.SetActive(true);

        if (GameManager.instance.currentGameHoleNumber == 1 ||
            GameManager.instance.currentGameMode == GameMode.Walkthrough)
        {
            ScreenStack.SpawnPersistentScreen<ScreenSynchronicityTutorial>();

            // wait for the tutorial fadein in screenstack to appear
            yield return new WaitForSeconds(5f);
        }

        SetupEngine(newData);

        StartEngine();
            
        yield return new WaitForSeconds(0.25f);

        first = true;
        engineRunning = true;
    }

    void StartEngine()
    {
        ticksRecycling = true;

        tickID = 0 - syncManager.PreTickCount;
        incTick = 1 - syncManager.PreTickCount;

        tickIndicatorTickID = tickID;

        currentTickIndicatorIndex = 0;

        frontTickIndicatorIndex = 0;
        incomingTickIndex = 0;
        lastTickIndicatorIndex = TickIndicators.Length - 1;

        // This is 1 plus the tick widths needed to reach the right end; with tickSize 1 and the
        // right end at 3.5 it becomes 5, so indicators start at x 5 and leave toward x -5.
        numberOfVisibleTicks = 1;

        float dist = 0;

        while (dist < timelineEndRight.localPosition.x)
        {
            dist += tickSize;
            numberOfVisibleTicks++;
        }

        tiStartPos = new Vector3(tickSize * numberOfVisibleTicks, 0f, 0f);
        tiEndPos = new Vector3(-tickSize * numberOfVisibleTicks, 0f, 0f);

        Vector3 pos = tiStartPos;      

        frameCount = 0;
        tapIndex = 0;

        engineTimer = 0;

        // The first tick fires once the first indicator has crossed the whole start-to-center
        // span; real tick i is planned PreTickCount steps later, at nextTickTime + (i +
        // PreTickCount) * step.
        nextTickTime = 0 + CurrentData.tickTimeStep * numberOfVisibleTicks;

        for (int i = 0; i < CurrentData.ticks.Length; i++)
        {
            CurrentData.ticks[i].tickCalculatedTime = (nextTickTime + (double)(i + syncManager.PreTickCount) * CurrentData.tickTimeStep);
        }

        for (int i = 0; i < TickIndicators.Length; i++)
        {
            TickIndicators[i].name = "Tick_" + i.ToString();
            TickIndicators[i].localPosition = pos;

            // Slots take consecutive tick indices; pre-tick slots compute the same time formula
            // directly as they have no record. All start hidden at the start position, and only
            // slot 0 begins moving.
            if (tickIndicatorTickID < 0)
            {
                TickDisplays[i].preTick = true;
                TickDisplays[i].tickTime = nextTickTime + (i * CurrentData.tickTimeStep);
            }
            else
            {
                TickDisplays[i].tickTime = CurrentData.ticks[tickIndicatorTickID].tickCalculatedTime;
            }

            TickDisplays[i].lastTick = false;

            TickDisplays[i].silent = false;
            TickDisplays[i].invisible = false;

            TickDisplays[i].tickIndex = tickIndicatorTickID;

            tickIndicatorTickID++;

            TickDisplays[i].HideTick();
            TickDisplays[i].HideTap(false);

            TickDisplays[i].incoming = false;
            TickDisplays[i].outgoing = false;
        }

        TickDisplays[0].incoming = true;

        distractionsManager.StartDistractionLoop(syncManager.currentHole.holeNumber, actualTimeLimit);
    }

    void DidInput()
    {
        // Taps are logged with the current timer and frame only while a round runs; SetTicksTap
        // matches them to ticks later.
        if (engineRunning)
        {
            CurrentData.AddTap(engineTimer, frameCount);
        }
    }

    public int GetStreakCounter()
    {
        return streakCounter;
    }
}
