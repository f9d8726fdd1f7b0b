/*
 * Runs a timed matching game in which numbered pieces travel along conveyors and the player clicks
 * two of them to make a pair. Update raycasts each click into HandleInput and
 * ConveyorPieceSelection, which keep up to two choices in selectedPieces and pass them to
 * CheckMatch. CheckMatch scores a horizontal neighbour pair or a vertical pair on adjacent
 * conveyors, asks the conveyors for extra combo partners and starts the feedback coroutines.
 * StartAttentionEngine must run first to set CurrentGameResult and start the conveyors. The timer
 * later finishes them, and ConveyorFinished calls StopAttentionEngine once the running count
 * reaches zero.
 */
#region

using System.Collections;
using System.Collections.Generic;
using ObroVio;
using ObroVio.ExtensionMethods;
using UnityEngine;
using Random = UnityEngine.Random;

#endregion

public class AttentionEngine : MonoBehaviour {
    /// <summary>
    ///     Manager Values
    /// </summary>
    public AttentionGameManager myManager;

    public SoundControl mySoundControl;

    /// <summary>
    /// Set only through Pause; while true, clicks are ignored and the round timer stops advancing.
    /// </summary>
    internal bool isPaused;

    /// <summary>
    ///     Conveyor values
    /// </summary>
    public AttentionConveyor[] Conveyors;

    public Camera AttentionCamera;

    /// <summary>
    /// Start moves both edge markers to the camera's bottom-left and top-right screen corners, so
    /// worldWidth follows the screen size.
    /// </summary>
    public Transform worldEdgeLeftBottom;
    public Transform worldEdgeRightTop;
    /// <summary>
    /// Start sets this to the camera position pushed 100 units back along z.
    /// </summary>
    public Vector3 HiddenLocation;
    public float VisibleZPosition;

    /// <summary>
    ///     Game object values
    /// </summary>
    private RaycastHit hit;

    /// <summary>
    ///     The game results.
    /// </summary>
    public AttentionGameResult CurrentGameResult;

    /// <summary>
    /// These bonuses are added on top of multiples of BaseMatchScore in CheckMatch.
    /// </summary>
    public int VerticalMatchBonus = 0;
    public int ComboTwoBonus = 0;
    public int ComboThreeBonus = 0;

    /// <summary>
    ///     Engine Values
    /// </summary>
    private float timer;

    /// <summary>
    /// Holds two [conveyor index, piece index] slots; selectedCount tells how many are filled (0 to
    /// 2).
    /// </summary>
    private int[][] selectedPieces;
    private int selectedCount;
    private bool isRunning;
    private bool isTiming;
    /// <summary>
    /// Goes up once per conveyor started in StartConveyors and down in ConveyorFinished; reaching
    /// zero ends the round.
    /// </summary>
    private int runningConveyorCounter;
    /// <summary>
    /// Used as a round-robin pool by PairFeedback, with lightningBoltCounter as the next index.
    /// </summary>
    public List<GameObject> lightningBoltArray;
    private int lightningBoltCounter;
    /// <summary>
    /// Used as a round-robin pool by ScoreFeedback, with textFeedbackCounter as the next index.
    /// </summary>
    public List<GameObject> textFeedbackArray;
    private int textFeedbackCounter;

    /// <summary>
    /// Target the score text drifts toward, set in Start to the top centre of the screen in pixel
    /// units.
    /// </summary>
    private Vector3 obrovioBrainLocation;

    public float worldWidth {
        get { return worldEdgeRightTop.position.x - worldEdgeLeftBottom.position.x; }
    }

    /// <summary>
    /// Replaced by GameSpeed from the game result when a round starts.
    /// </summary>
    private int conveyorSpeed = 50;
    public float ConveyorPiecePlacementOffset = 25.0f;
    public float ConveyorPieceSize = 100.0f;

    public int BaseMatchScore = 10;
    /// <summary>
    /// Replaced by TimeLimit from the game result when a round starts.
    /// </summary>
    private float timeLimit = 30f;
    /// <summary>
    /// Recomputed in Start, so a value set in the inspector is overwritten.
    /// </summary>
    public float VerticalMatchDistance = 100;

    /// <summary>
    ///     Use this for initialization
    /// </summary>
    private void Start() {
        worldEdgeLeftBottom.position = AttentionCamera.ScreenToWorldPoint(Vector3.zero);
        worldEdgeRightTop.position = AttentionCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        // Screen.width / 2 is integer division, so odd widths round down.
        obrovioBrainLocation = new Vector3(Screen.width / 2, Screen.height);
        HiddenLocation = AttentionCamera.gameObject.transform.position;
        HiddenLocation.z -= 100.0f;
        VisibleZPosition = this.transform.position.z + 3.0f;

        // Both selection slots start at [0, 0] with nothing counted as selected.
        selectedPieces = new int[2][];
        for (int i = 0; i < 2; i++)
        {
            selectedPieces[i] = new int[2];
            selectedPieces[i][0] = 0;
            selectedPieces[i][1] = 0;
        }

        selectedCount = 0;

        // With the defaults, (100 + 25) * 0.75 = 93.75, which floors to 93.
        VerticalMatchDistance = Mathf.FloorToInt((ConveyorPieceSize + ConveyorPiecePlacementOffset) * 0.75f);
    }

    /// <summary>
    ///     Update is called once per frame
    /// </summary>
    private void Update() {
        Ray ray = AttentionCamera.ScreenPointToRay(InputEx.mousePosition);

        // A click is acted on when the button is released; a hit with another tag does nothing,
        // and a miss passes null, which HandleInput ignores.
        if (InputEx.GetMouseButtonUp(0)) {
            if (Physics.Raycast(ray, out hit)) {
                if (hit.transform.tag == ThinQUISettings.GameInputTagName) {
                    HandleInput(hit.transform.gameObject);
                }
            }
            else
            {
                HandleInput(null);
            }
        }

        // Once the timer reaches the limit, each conveyor gets a delayed speed-up and is told to
        // finish; clearing isTiming makes this happen only once.
        if (isTiming && !isPaused) {
            if (timer < timeLimit) {
                timer += Time.deltaTime;
            }
            else if (timer >= timeLimit) {
                for (int i = 0; i < Conveyors.Length; i++) {
                    StartCoroutine(EndTimer(i));

                    Conveyors[i].DoFinishConveyor();
                }
                isTiming = false;
            }
        }
    }

    public void HandleInput(GameObject gamePiece) {
        // A piece is accepted only while a round is running and not paused, and only if its object
        // is named "ConveyorPiece".
        if (isRunning && !isPaused && gamePiece != null) {
            if (gamePiece.name == "ConveyorPiece") {
                ConveyorPieceSelection(gamePiece);
            }
        }
    }

    public void Pause(bool pause) {
        isPaused = pause;
        // Disabling the camera while paused stops it from rendering the game.
        AttentionCamera.enabled = !isPaused;
    }

    /// <summary>
    /// Waits 600 / Speed seconds before speeding the conveyor up; for example, a speed of 50 gives
    /// 12 seconds.
    /// </summary>
    private IEnumerator EndTimer(int conveyor) {
        float endTimer = 0.0f;

        while (endTimer <= 600.0f / Conveyors[conveyor].Speed) {
            endTimer += Time.deltaTime;
            yield return null;
        }

        if (endTimer >= 600.0f / Conveyors[conveyor].Speed) {
            Conveyors[conveyor].SetSpeedUp(true);
            StartCoroutine(Conveyors[conveyor].SpeedUp());
        }
    }

    /// <summary>
    /// The first click is stored and highlighted, and a repeat click on the same piece is ignored.
    /// On a failed match the first highlight is removed and the second piece becomes the new first,
    /// so the latest click stays selected.
    /// </summary>
    private void ConveyorPieceSelection(GameObject p) {
        AttentionDisplayPiece newPiece = p.GetComponent<AttentionDisplayPiece>();

        if (selectedCount == 0) {
            selectedPieces[0][0] = newPiece.ConveyorID;
            selectedPieces[0][1] = newPiece.PieceID;
            newPiece.SetHighlight(true);
            selectedCount++;
        } else if (selectedCount == 1) {
            if (selectedPieces[0][0] == newPiece.ConveyorID && selectedPieces[0][1] == newPiece.PieceID) return;
            selectedPieces[1][0] = newPiece.ConveyorID;
            selectedPieces[1][1] = newPiece.PieceID;
            newPiece.SetHighlight(true);
            selectedCount++;

            // After a match the count drops to zero without clearing highlights, because
            // DoMatchFeedback later hides the matched pieces.
            if (MatchCheck()) {
                selectedCount = 0;
            }
            else {
                selectedCount = 1;
                Conveyors[selectedPieces[0][0]].DisplayPieces[selectedPieces[0][1]].SetHighlight(false);
                selectedPieces[0][0] = selectedPieces[1][0];
                selectedPieces[0][1] = selectedPieces[1][1];
            }
        }
    }

    private bool CheckMatch(AttentionDisplayPiece pieceOne, AttentionDisplayPiece pieceTwo) {
        bool match = false;
        bool vert = false;
        int score = 0;
        AttentionDisplayPiece[] pair2 = new AttentionDisplayPiece[2];
        bool Pair2Match = false;
        AttentionDisplayPiece[] pair3 = new AttentionDisplayPiece[2];
        bool Pair3Match = false;

        bool p1Match = pieceOne.CanBeMatched;
        bool p2Match = pieceTwo.CanBeMatched;

        if (pieceOne.CanBeMatched && pieceTwo.CanBeMatched) {
            pieceOne.CanBeMatched = false;
            pieceTwo.CanBeMatched = false;

            if (pieceOne.ConveyorID != pieceTwo.ConveyorID && Mathf.Abs(pieceOne.ConveyorID - pieceTwo.ConveyorID) == 1)
            {
                vert = true;
                if (Mathf.Abs(pieceOne.gameObject.transform.position.x - pieceTwo.gameObject.transform.position.x) 
                    < VerticalMatchDistance && pieceOne.Attrib.PieceNumber == pieceTwo.Attrib.PieceNumber) {
                    match = true;
                    CurrentGameResult.VerticalMatchCount++;
                    pieceOne.Attrib.IsVerticallyMatched = true;
                    pieceTwo.Attrib.IsVerticallyMatched = true;

                    // After a vertical match, each piece's own conveyor is asked for a horizontal
                    // partner, and each partner found makes a two-pair combo.
                    Pair2Match = Conveyors[pieceOne.ConveyorID].CheckForMatchingPiece(pieceOne);

                    Pair3Match = Conveyors[pieceTwo.ConveyorID].CheckForMatchingPiece(pieceTwo);

                    if (Pair2Match) {
                        pair2[0] = pieceOne;
                        pieceOne.Attrib.IsHorizontallyMatched = true;
                        CurrentGameResult.MatchCount++;
                        pieceOne.Attrib.ComboNumber = 2;
                        pair2[1] = Conveyors[pieceOne.ConveyorID].GetMatchingPiece(pieceOne);
                        pair2[1].Attrib.IsHorizontallyMatched = true;
                        pair2[1].Attrib.ComboNumber = 2;
                        CurrentGameResult.ComboTwoCount += 1;
                    }

                    if (Pair3Match) {
                        pair3[0] = pieceTwo;
                        pair3[1] = Conveyors[pieceTwo.ConveyorID].GetMatchingPiece(pieceTwo);
                        pieceTwo.Attrib.IsHorizontallyMatched = true;
                        CurrentGameResult.MatchCount++;
                        pieceTwo.Attrib.ComboNumber = 2;
                        pair3[1].Attrib.IsHorizontallyMatched = true;
                        pair3[1].Attrib.ComboNumber = 2;
                        CurrentGameResult.ComboTwoCount += 1;
                    }

                    // When both partners exist, the two ComboTwo counts are replaced by one
                    // ComboThree: for example, two increments of 1 are undone by -2 and
                    // ComboThreeCount goes up by 1.
                    if (Pair2Match && Pair3Match) {
                        pieceOne.Attrib.ComboNumber = 3;
                        pieceTwo.Attrib.ComboNumber = 3;
                        pair2[1].Attrib.ComboNumber = 3;
                        pair3[1].Attrib.ComboNumber = 3;
                        CurrentGameResult.ComboTwoCount -= 2;
                        CurrentGameResult.ComboThreeCount++;
                    }
                }
                else {
                    match = false;
                }
            }
            else if (Mathf.Abs(pieceOne.NumberID - pieceTwo.NumberID) == 1) {
                vert = false;
                if (pieceOne.Attrib.PieceNumber == pieceTwo.Attrib.PieceNumber) {
                    match = true;
                    CurrentGameResult.MatchCount++;
                    pieceOne.Attrib.IsHorizontallyMatched = true;
                    pieceTwo.Attrib.IsHorizontallyMatched = true;

                    // The partner conveyor is 1 when pieceOne is on conveyor 0 and 0 otherwise.
                    // With a single conveyor, the -1 result skips the vertical search.
                    int vertID = 0;
                    if (pieceOne.ConveyorID == 0) {
                        vertID = 1;
                    }

                    // pieceOne is tried first for a vertical partner; pieceTwo is tried only if
                    // that fails.
                    int vertMatchID = Conveyors.Length > 1 ? Conveyors[vertID].GetVerticalMatchID(pieceOne) : -1;
                    if (vertMatchID >= 0) {
                        pair2[0] = pieceOne;
                        pair2[0].Attrib.IsVerticallyMatched = true;
                        CurrentGameResult.VerticalMatchCount += 1;
                        pair2[0].Attrib.ComboNumber = 2;
                        pair2[1] = Conveyors[vertID].GetVerticalMatchPiece(vertMatchID);
                        pair2[1].Attrib.IsVerticallyMatched = true;
                        pair2[1].Attrib.ComboNumber = 2;
                        Pair2Match = true;
                        CurrentGameResult.ComboTwoCount += 1;

                        // Looks for a horizontal partner of the vertically matched piece on the
                        // other conveyor, which makes a three-pair combo.
                        Pair3Match = Conveyors[vertID].CheckForMatchingPiece(pair2[1]);

                        if (Pair3Match) {
                            pair3[0] = pair2[1];
                            pair3[0].Attrib.IsHorizontallyMatched = true;
                            CurrentGameResult.MatchCount += 1;
                            pair3[0].Attrib.ComboNumber = 2;
                            pair3[1] = Conveyors[vertID].GetMatchingPiece(pair2[1]);
                            pair3[1].Attrib.IsHorizontallyMatched = true;
                            pair3[1].Attrib.ComboNumber = 2;
                        }
                    }
                    else {
                        vertMatchID = Conveyors.Length > 1 ? Conveyors[vertID].GetVerticalMatchID(pieceTwo) : -1;

                        if (vertMatchID >= 0) {
                            pair2[0] = pieceTwo;
                            pair2[0].Attrib.IsVerticallyMatched = true;
                            CurrentGameResult.VerticalMatchCount += 1;
                            pair2[0].Attrib.ComboNumber = 2;
                            pair2[1] = Conveyors[vertID].GetVerticalMatchPiece(vertMatchID);
                            pair2[1].Attrib.IsVerticallyMatched = true;
                            pair2[1].Attrib.ComboNumber = 2;
                            Pair2Match = true;
                            CurrentGameResult.ComboTwoCount += 1;

                            Pair3Match = Conveyors[vertID].CheckForMatchingPiece(pair2[1]);

                            if (Pair3Match) {
                                pair3[0] = pair2[1];
                                pair3[0].Attrib.IsHorizontallyMatched = true;
                                CurrentGameResult.MatchCount += 1;
                                pair3[0].Attrib.ComboNumber = 2;
                                pair3[1] = Conveyors[vertID].GetMatchingPiece(pair2[1]);
                                pair3[1].Attrib.IsHorizontallyMatched = true;
                                pair3[1].Attrib.ComboNumber = 2;
                            }
                        }
                    }

                    // In this branch ComboTwoCount was raised only once, for the vertical pair, so
                    // one decrement turns it into a single ComboThree.
                    if (Pair2Match && Pair3Match) {
                        pieceOne.Attrib.ComboNumber = 3;
                        pieceTwo.Attrib.ComboNumber = 3;
                        pair2[1].Attrib.ComboNumber = 3;
                        pair3[1].Attrib.ComboNumber = 3;
                        CurrentGameResult.ComboTwoCount--;

                        if (vert) {
                            CurrentGameResult.ComboTwoCount--;
                        }

                        CurrentGameResult.ComboThreeCount++;
                    }
                }
                else {
                    match = false;
                }
            }
            else {
                match = false;
            }

        }

        // Each combo includes a vertical pair, so combos always add VerticalMatchBonus. With
        // BaseMatchScore 10 and zero bonuses, a plain match scores 10, two pairs score 20 and
        // three pairs score 30.
        if (match) {
            if (Pair2Match || Pair3Match) {
                if (Pair2Match && Pair3Match) {
                    score = (BaseMatchScore * 3) + VerticalMatchBonus + ComboThreeBonus;
                    MatchFeedback(new AttentionDisplayPiece[]{pieceOne, pieceTwo}, pair2, pair3, vert, score);
                } else if (Pair2Match) {
                    score = (BaseMatchScore * 2) + VerticalMatchBonus + ComboTwoBonus;
                    MatchFeedback(new AttentionDisplayPiece[]{pieceOne, pieceTwo}, pair2, vert, score);
                } else {
                    score = (BaseMatchScore * 2) + VerticalMatchBonus + ComboTwoBonus;
                    MatchFeedback(new AttentionDisplayPiece[]{pieceOne, pieceTwo}, pair3, vert, score); 
                }
            } else {

                if(vert) {
                    score = BaseMatchScore + VerticalMatchBonus;
                } else {
                    score = BaseMatchScore;
                }

                MatchFeedback(new AttentionDisplayPiece[]{pieceOne, pieceTwo}, vert, score);
            }
        }
        else {
            pieceOne.CanBeMatched = p1Match;
            pieceTwo.CanBeMatched = p2Match;
        }

        return match;
    }

    /// <summary>
    /// Turns the two stored index pairs into pieces; it returns false unless both slots are filled.
    /// </summary>
    private bool MatchCheck() {
        if (selectedCount == 2)
        {
            return CheckMatch(Conveyors[selectedPieces[0][0]].DisplayPieces[selectedPieces[0][1]],
                Conveyors[selectedPieces[1][0]].DisplayPieces[selectedPieces[1][1]]);
        }
        return false;
    }

    /// <summary>
    /// The overloads pass null for the pairs they don't have, which DoMatchFeedback reads as fewer
    /// pairs.
    /// </summary>
    public void MatchFeedback(AttentionDisplayPiece[] pair, bool vert, int score) {
        StartCoroutine(DoMatchFeedback(pair, null, null, vert, score));
    }

    public void MatchFeedback(AttentionDisplayPiece[] pairOne, AttentionDisplayPiece[] pairTwo, bool vert, int score) {
        StartCoroutine(DoMatchFeedback(pairOne, pairTwo, null, vert, score));
    }

    public void MatchFeedback(AttentionDisplayPiece[] pairOne, AttentionDisplayPiece[] pairTwo, AttentionDisplayPiece[] pairThree, bool vert, int score) {
        StartCoroutine(DoMatchFeedback(pairOne, pairTwo, pairThree, vert, score));
    }

    /// <summary>
    /// Counts the pairs to choose one of three sounds. It starts lightning for the extra pairs
    /// without waiting and waits only on the first pair's bolt and on pairOne[1]'s match effect. It
    /// then starts the score text and hides every piece involved.
    /// </summary>
    private IEnumerator DoMatchFeedback(AttentionDisplayPiece[] pairOne, AttentionDisplayPiece[] pairTwo, 
                                        AttentionDisplayPiece[] pairThree, bool vert, int score) {
        int numPairs = 1;

        if (pairTwo != null && pairTwo.Length >= 2) {
            numPairs++;
        }

        if (pairThree != null && pairThree.Length >= 2) {
            numPairs++;
        }

        if (mySoundControl != null) {
            if (numPairs == 1) {
                mySoundControl.PlaySound(19, 0f, 1f);
            } else if (numPairs == 2) {
                mySoundControl.PlaySound(40, 0f, 1f);
            } else {
                mySoundControl.PlaySound(41, 0f, 1f);
            }
        }

        if (numPairs >= 2) {
            StartCoroutine(PairFeedback(pairTwo));

            if (numPairs == 3) {
                StartCoroutine(PairFeedback(pairThree));
            }
        }

        yield return StartCoroutine(PairFeedback(pairOne));

        if (mySoundControl != null) {
            mySoundControl.PlaySound(23, 0f, 1f);
        }

        if (numPairs >= 2) {
            StartCoroutine(pairTwo[0].MatchFeedback());
            StartCoroutine(pairTwo[1].MatchFeedback());

            if (numPairs == 3) {
                StartCoroutine(pairThree[0].MatchFeedback());
                StartCoroutine(pairThree[1].MatchFeedback());
            }
        }

        StartCoroutine(pairOne[0].MatchFeedback());
        yield return StartCoroutine(pairOne[1].MatchFeedback());
        StartCoroutine(ScoreFeedback(pairOne, pairTwo, score, numPairs, vert));

        if (numPairs >= 2) {
            pairTwo[0].Hide();
            pairTwo[1].Hide();

            if (numPairs == 3) {
                pairThree[0].Hide();
                pairThree[1].Hide();
            }
        }

        pairOne[0].Hide();
        pairOne[1].Hide();
    }

    /// <summary>
    /// Takes the next bolt from the pool; the counter resets to 0 once it reaches Count - 1, so
    /// with 4 bolts the order is 0, 1, 2, 0.
    /// </summary>
    public IEnumerator PairFeedback(AttentionDisplayPiece[] pair) {
        if (lightningBoltCounter >= lightningBoltArray.Count - 1) {
            lightningBoltCounter = 0;
        }

        GameObject LightningAnim = lightningBoltArray[lightningBoltCounter];
        lightningBoltCounter++;

        var posOne = (Vector2)pair[0].transform.position;
        var posTwo = (Vector2)pair[1].transform.position;
        // The bolt is centred between the two pieces at a fixed depth of -2497.
        Vector3 lightningPos = new Vector3((posOne.x + posTwo.x) * 0.5f, (posOne.y + posTwo.y) * 0.5f, -2497f);

        float lightningAngle;

        // Equal x values would divide by zero in the slope, so a vertical line is set to 90
        // degrees. Otherwise, for example, (0,0) to (100,100) gives 45 degrees.
        if (posOne.x == posTwo.x) {
            lightningAngle = 90f;
        }
        else {
            lightningAngle = (float)Mathf.Rad2Deg * Mathf.Atan((posTwo.y - posOne.y) / (posTwo.x - posOne.x));
        }

        // The x scale is the distance between the pieces: (0,0) and (30,40) give 50, while the y
        // scale stays fixed at 100.
        float lightningScaleTemp = Mathf.Pow(Mathf.Abs(posOne.x - posTwo.x), 2) +
                        Mathf.Pow(Mathf.Abs(posOne.y - posTwo.y), 2);

        float lightningScale = Mathf.Sqrt(lightningScaleTemp);

        LightningAnim.transform.localRotation = Quaternion.identity;
        LightningAnim.transform.Rotate(new Vector3(0f, 0f, lightningAngle));
        LightningAnim.transform.localScale = new Vector3(lightningScale, 100.0f, 1.0f);
        LightningAnim.transform.position = lightningPos;
        LightningAnim.SetActive(true);
        LightningAnim.animation.Play();

        // Checks every 0.2 seconds whether the animation has ended, then deactivates the bolt so
        // it can be reused.
        while (LightningAnim.animation.isPlaying) {
            yield return new WaitForSeconds(0.2f);
        }

        LightningAnim.SetActive(false);
    }

    /// <summary>
    /// Places a pooled score label. It chooses x from the pieces' visibility, the conveyor
    /// direction and the pair layout, clamps x to the range 30 to 870, and selects a texture column
    /// by the number of pairs.
    /// </summary>
    private IEnumerator ScoreFeedback(AttentionDisplayPiece[] pairOne, AttentionDisplayPiece[] pairTwo, int score, 
                                      int numPairs, bool vert) {
        if (textFeedbackCounter >= textFeedbackArray.Count - 1) {
            textFeedbackCounter = 0;
        }

        GameObject MatchScoreAnim = textFeedbackArray[textFeedbackCounter];
        textFeedbackCounter++;

        Transform click1 = pairOne[0].pieceTransform;
        Transform click2 = pairOne[1].pieceTransform;
        float click1Y = click1.position.y;
        float click1X = click1.position.x;
        float click2Y = click2.position.y;
        float click2X = click2.position.x;

        float pairTwo1X = 0.0f;
        float pairTwo2Y = 0.0f;
        float pairTwo2X = 0.0f;

        if (numPairs > 1) {
            pairTwo1X = pairTwo[0].pieceTransform.position.x;
            pairTwo2Y = pairTwo[1].pieceTransform.position.y;
            pairTwo2X = pairTwo[1].pieceTransform.position.x;
        }

        float xPos;

        // If one clicked piece is already hidden, the label follows the other piece.
        if (!click1.gameObject.activeSelf) {
            xPos = click2X;
        }
        else if (!click2.gameObject.activeSelf) {
            xPos = click1X;
        }
        else if (pairOne[0].pieceConveyor.Direction == Vector3.right && click1Y == click2Y) {
            if (click1X < click2X) {
                xPos = click2X;
            }
            else {
                xPos = click1X;
            }
        }
        else if (pairOne[0].pieceConveyor.Direction == Vector3.left && click1Y == click2Y) {
            if (click1X > click2X) {
                xPos = click2X;
            }
            else {
                xPos = click1X;
            }
        }
        else {
            xPos = (click1.position.x + click2.position.x) * 0.5f;
        }

        // With more than one pair, x becomes the mean of the two pair midpoints and overrides the
        // choice above.
        if (numPairs > 1) {
            xPos = (((click1X + click2X) * 0.5f) + ((pairTwo1X + pairTwo2X) * 0.5f)) * 0.5f;
        }

        if (xPos < 30.0f) {
            xPos = 30.0f;
        } else if (xPos > 870.0f) {
            xPos = 870.0f;
        }

        float yPos;

        // For a horizontal first pair with a second pair, y averages the first click with the
        // second pair's second piece, spanning both rows.
        if (numPairs > 1 && !vert) {
            yPos = (click1Y + pairTwo2Y) * 0.5f;
        }
        else {
            yPos = (click1Y + click2Y) * 0.5f;
        }

        Vector3 matchPos = new Vector3(xPos, yPos, -2497.0f);

        // Offsets 0, 0.25 and 0.5 select the texture column for one, two or three pairs.
        if (numPairs < 2) {
            MatchScoreAnim.renderer.material.mainTextureOffset = new Vector2(0.0f, 0.0f);
        } else if (numPairs < 3) {
            MatchScoreAnim.renderer.material.mainTextureOffset = new Vector2(0.25f, 0.0f);
        } else {
            MatchScoreAnim.renderer.material.mainTextureOffset = new Vector2(0.5f, 0.0f);
        }

        MatchScoreAnim.transform.position = matchPos;
        MatchScoreAnim.SetActive(true);
        StartCoroutine(DoMatchScoreAnim(MatchScoreAnim));
        yield return null;
    }

    /// <summary>
    /// Plays the clip, waits 0.5 s, then for time / 8 = 1.25 s moves the label toward
    /// obrovioBrainLocation. Each frame it moves a fraction t / 10 of the remaining distance, e.g.
    /// 0.05 at t = 0.5, so it speeds up as it travels before being deactivated.
    /// </summary>
    private IEnumerator DoMatchScoreAnim(GameObject MatchScoreAnim) {
        float t = 0.0f;
        float time = 10.0f;
        float delay = 0.5f;
        Vector3 tempPos = new Vector3(0f, 0f, 1f);
        float l = time;

        MatchScoreAnim.animation.Play();
        yield return new WaitForSeconds(delay);

        while (t < (time / 8)) {
            t += Time.deltaTime;
            l = t / time;
            tempPos = MatchScoreAnim.transform.position;
            tempPos.x = Mathf.Lerp(tempPos.x, obrovioBrainLocation.x, l);
            tempPos.y = Mathf.Lerp(tempPos.y, obrovioBrainLocation.y, l);

            MatchScoreAnim.transform.position = tempPos;

            yield return null;
        }

        MatchScoreAnim.SetActive(false);
    }

    /// <summary>
    /// Resets the flags and the timer without starting the conveyors.
    /// </summary>
    public void SetupAttentionEngine() {
        isRunning = false;
        isTiming = false;
        timer = 0.0f;
    }

    public void StartAttentionEngine() {
        StartAttentionEngine(new AttentionGameResult());
    }

    /// <summary>
    /// The result supplies the time limit and speed. isRunning is set at once, while StartConveyors
    /// may still be waiting for conveyors to become ready.
    /// </summary>
    public void StartAttentionEngine(AttentionGameResult newAGR) {
        timer = 0.0f;
        CurrentGameResult = newAGR;
        timeLimit = CurrentGameResult.TimeLimit;
        conveyorSpeed = CurrentGameResult.GameSpeed;
        
        StartCoroutine(StartConveyors());
        isRunning = true;
        isTiming = true;
    }

    /// <summary>
    /// Starts the conveyors in index order, waiting for each to report ready. The first direction
    /// is random and each next conveyor takes the opposite one. CurrentGameResult.ConveyorResults
    /// needs at least Conveyors.Length entries.
    /// </summary>
    private IEnumerator StartConveyors() {
        runningConveyorCounter = 0;
        Vector3 dir = Random.Range(0, 2) == 0 ? Vector3.right : Vector3.left;

        for (int i = 0; i < Conveyors.Length; i++) {
            while (!Conveyors[i].isReady) {
                yield return null;
            }

            CurrentGameResult.ConveyorResults[i] = new AttentionConveyorResult();
            CurrentGameResult.ConveyorResults[i].Speed = conveyorSpeed;
            // The direction is stored as 1 for right and -1 for left.
            CurrentGameResult.ConveyorResults[i].Direction = Mathf.FloorToInt(dir.x);
            CurrentGameResult.ConveyorResults[i].ConveyedPieces = new List<AttentionPieceAttributes>();

            // Random.Range with ints excludes the upper bound, so the maximum gap is 4 to 7.
            Conveyors[i].PieceNumbers = NumList(500, Random.Range(4, 8));
            Conveyors[i].ConveyorID = i;

            // Only right-moving conveyors check vertical matches, and only when there is more than
            // one conveyor. Their first check point is half the right edge's x plus
            // VerticalMatchDistance.
            if (dir == Vector3.right) {
                if (Conveyors.Length > 1)
                {
                    Conveyors[i].isCheckingVerticalMatches = true;
                    CurrentGameResult.ConveyorResults[i].IsCheckingVericalMatches = true;
                    Conveyors[i].nextVerticalCheckPos = (worldEdgeRightTop.position.x * 0.5f) + VerticalMatchDistance;
                }
            }
            else {
                Conveyors[i].isCheckingVerticalMatches = false;
                CurrentGameResult.ConveyorResults[i].IsCheckingVericalMatches = false;
            }

            Conveyors[i].SetupConveyor(dir, conveyorSpeed);
            Conveyors[i].StartConveyor();
            runningConveyorCounter++;

            dir = dir == Vector3.right ? Vector3.left : Vector3.right;
        }
    }

    /// <summary>
    /// Conveyor 0 pairs with 1; every other conveyor pairs with the one below its index.
    /// </summary>
    public int GetVerticalCheckConveyorID(int checkerID) {
        if (checkerID == 0)
        {
            return checkerID + 1;
        }
        else
        {
            return checkerID - 1;
        }
    }

    public void ConveyorFinished(int conveyorID) {
        runningConveyorCounter--;

        if (runningConveyorCounter == 0) {
            StopAttentionEngine();
        }
    }

    /// <summary>
    /// Sums the possible horizontal matches and the missed vertical matches. The total is raised if
    /// needed so it is never below the matches actually made.
    /// </summary>
    public void StopAttentionEngine() {
        isRunning = false;
        isTiming = false;
        CurrentGameResult.TotalPossibleMatches = CurrentGameResult.GetTotalPossibleHorizontalMatches()
                                               + CurrentGameResult.GetPossibleVerticalMatchesMissedTotal();
    
        if (CurrentGameResult.TotalPossibleMatches < CurrentGameResult.MatchCount + CurrentGameResult.VerticalMatchCount) {
            CurrentGameResult.TotalPossibleMatches = CurrentGameResult.MatchCount + CurrentGameResult.VerticalMatchCount;
        }

        myManager.FinishedRound();
    }
    
    /// <summary>
    /// Fills length digits from 0 to 9 as runs of 0 to maxGapSize filler digits, each followed by a
    /// planted pair of equal digits. Each filler digit differs from the previous filler and the
    /// current pair digit, and each pair digit differs from the last filler and the previous pair
    /// digit, so equal neighbours appear only as planted pairs. For example, a gap of 2 might give
    /// 3, 7, then 5, 5.
    /// </summary>
    private int[] NumList(int length, int maxGapSize) {
        int redo = 0;
        int gap = 0;
        int holdOne = 0;
        int holdTwo = 0;
        int counter = 0;
        int tempNum = 0;
    
        int[] rtn = new int[length];
    
        while (counter <= length) {
            gap = Random.Range(0, maxGapSize + 1);
    
            for (int j = 0; j < gap; j++) {
                while (true) {
                    tempNum = Random.Range(0, 10);
    
                    if (tempNum != holdTwo && tempNum != holdOne) {
                        rtn[redo] = tempNum;
                        holdOne = rtn[redo];
                        counter++;
                        redo++;
                        
                        if (counter >= length) {
                            return rtn;
                        }
    
                        break;
                    }
                }
            }
            
            while (true) {
                tempNum = Random.Range(0, 10);
    
                if (tempNum != holdOne && tempNum != holdTwo) {
                    holdTwo = tempNum;
                    break;
                }
            }
            
            for (int i = 0; i <= 1; i++) {
                rtn[redo] = holdTwo;
                counter++;
                redo++;
            
                // The array can fill up between the two copies, so the last pair may end up as a
                // single digit.
                if (counter >= length) {
                    return rtn;
                }
            }
        }
    
        return rtn;
    }
}
