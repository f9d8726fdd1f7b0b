/*
 * Drives a golf ball through a tile maze for the Adaptability game. Init links it to the game
 * manager and the maze, and Go places the ball and starts it running. After that, Update reads
 * swipe and arrow-key input every frame and runs a single branch of a state machine: countdown,
 * obstruction, turning, hazard, waiting, hole, arrival, approach or plain rolling. Coroutines play
 * the timed sequences (countdown, sprinkler jump, water, sand, hole), each guarded by a flag so it
 * starts only once. currentTile, targetTile, the heading, the input direction and deviceUp are
 * shared by all of them; deviceUp maps screen directions to maze directions when the maze rotates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Init must run before Go. Otherwise DoGo exits at once, and Update does nothing until running is
/// set.
/// </summary>
public class AdaptabilityController : MonoBehaviour
{
		private AdaptabilityGameManager manager;
		private AdaptabilityMazeManager maze;

		public Transform GolfBallTransform;
		public Transform ballAnimationParent;
		public GameObject ballArrow;
		public ParticleSystem sandEffect;
		public ParticleSystem waterEffect;
		public Transform windParent;
		public ParticleSystem windEffect;
		

		/// <summary>
		/// Curve values multiply the ball's starting scale. DoJumpTo samples these two with a
		/// progress value that runs from 0 to 1.
		/// </summary>
		public AnimationCurve ballFlightSizeCurve;
		public AnimationCurve ballBounceCurve;
		public AnimationCurve ballIntoHoleVerticalSpeedCurve;
		/// <summary>
		/// DoIntoHole samples this with the fraction of the distance to the hole covered so far,
		/// and multiplies the roll speed by the result.
		/// </summary>
		public AnimationCurve ballIntoHoleHorizontalSpeedCurve;
		/// <summary>
		/// DoIntoHole samples this with elapsed seconds rather than a fraction, so its time axis is
		/// in seconds.
		/// </summary>
		public AnimationCurve ballIntoHoleSizeCurve;

		/// <summary>
		/// currentTile is the tile the ball last reached or is turning on; targetTile is the tile
		/// it rolls toward. Several steps set targetTile equal to currentTile so that the next
		/// Update treats the ball as already arrived.
		/// </summary>
		private AdaptabilityFloorTile currentTile = null;
		private AdaptabilityFloorTile targetTile = null;
		/// <summary>
		/// cardinalDirection is the heading the ball moves along. nextCardinalDirection holds the
		/// heading a running turn ends on, and is Invalid when no turn is in progress.
		/// </summary>
		private CardinalDirection cardinalDirection = CardinalDirection.Invalid;
		private CardinalDirection nextCardinalDirection = CardinalDirection.Invalid;
		/// <summary>
		/// inputDirection is the maze direction the ball takes at the next junction.
		/// inputDirectionOverride keeps the player's latest choice so it can be put back after the
		/// game forces a turn (see autoInputDirection).
		/// </summary>
		private CardinalDirection _inputDirection = CardinalDirection.Invalid;
		private CardinalDirection inputDirection {
				get { return _inputDirection; }
				set {
						_inputDirection = value;
				}
		}
		private CardinalDirection inputDirectionOverride = CardinalDirection.Invalid;

		/// <summary>
		/// Screen-relative direction for the HUD arrow, where North means the top of the device.
		/// The setter stores the old value on every assignment, so CheckInput can tell a real
		/// change from a repeated press.
		/// </summary>
		private CardinalDirection _arrowInputDirection = CardinalDirection.Invalid;
		private CardinalDirection arrowInputDirectionPrevious = CardinalDirection.Invalid;
		private CardinalDirection arrowInputDirection {
				get { return _arrowInputDirection; }
				set {
						arrowInputDirectionPrevious = _arrowInputDirection;
						_arrowInputDirection = value;
				}
		}

		/// <summary>
		/// mouseDown is recomputed on each CheckInput frame; after a forced turn it decides whether
		/// the player's held choice is kept. inputSwoosh marks a fresh input so the woosh sound
		/// plays once.
		/// </summary>
		private bool mouseDown = false;
		private bool inputSwoosh = false;		
		/// <summary>
		/// How far the pointer must travel, in screen pixels, before a held press counts as a
		/// swipe.
		/// </summary>
		private float touchSensitivity = 10f;
		private Vector3 touchPosition = Vector3.zero;
		private Vector3 oldTouchPosition = Vector3.one;

		/// <summary>
		/// Speed in units per second along forward. forwardSpeedOriginal keeps the speed passed to
		/// Go, so the rough and green modifiers scale from it and plain tiles restore it.
		/// </summary>
		public float forwardSpeed = 50f;
		private float forwardSpeedOriginal = 0f;
		public float roughSpeedModifier = 0f;
		public float greenSpeedModifier = 0f;
		/// <summary>
		/// These are the seconds a turn takes, because Update advances turnTimer by deltaTime /
		/// turnSpeed. A value of 0.001 finishes a normal turn in one frame, and 0.25 reverses in a
		/// quarter second.
		/// </summary>
		public float turnSpeed = 0.001f;
		public float turnAroundSpeed = 0.25f;

		/// <summary>
		/// Set when the game rather than the player chose inputDirection (wind, a forced side turn
		/// or a dead end). When that turn completes, the player's override is restored.
		/// </summary>
		private bool autoInputDirection = false;

		private Transform _transform;

		/// <summary>
		/// maxInputDistance is how far before the target tile the approach branch of Update fires
		/// distractions, shows the obstruction HUD and applies tile speed.
		/// </summary>
		public float minInputDistance = 2f;
		public float maxInputDistance = 100f;

		/// <summary>
		/// DoGo sets running and GameOverFeedback clears it. pauseWait keeps the state machine idle
		/// after a resume, while input is still read.
		/// </summary>
		private bool initialized = false;
		private bool running = false;
		private bool pauseWait = false;

		/// <summary>
		/// Each state flag pairs with a Feedback flag that its coroutine sets while it runs. Update
		/// sees the state every frame, so the Feedback flag makes it start the coroutine only once.
		/// </summary>
		private bool countdown = false;
		private bool countdownFeedback = false;

		private bool turning = false;
		private bool waiting = false;

		private bool hazard = false;
		private bool hazardFeedback = false;

		/// <summary>
		/// Plays or stops the roll clip on the ball's legacy Animation component, and does nothing
		/// when the ball has none.
		/// </summary>
		private void RollBall(bool rollIt)
		{
				if (GolfBallTransform.animation != null) {
						if (rollIt) {
								GolfBallTransform.animation.Play("AdaptabilityBallRoll");
						}
						else {
								GolfBallTransform.animation.Stop("AdaptabilityBallRoll");
						}
				}
		}

		/// <summary>
		/// Obstruction on the target tile, or on the current tile after SetPosition. obstruction is
		/// true while its feedback runs, and obstructionHUDShown stops the HUD being shown again on
		/// every approach frame.
		/// </summary>
		internal AdaptabilityObstruction currentObstruction;
		private bool obstruction = false;
		private bool obstructionFeedback = false;
		private bool obstructionHUDShown = false;

		/// <summary>
		/// Distractions of the tile being approached. distraction becomes true once
		/// DistractionHandler has fired them, so they fire once per tile.
		/// </summary>
		private List<AdaptabilityDistraction> currentDistractions;
		private bool tileHasDistractions = false;
		private bool distraction = false;

		internal int bonuses = 0;
		internal int penalties = 0;

		/// <summary>
		/// Straight-line distance from the controller to the target tile's centre, or 0 when there
		/// is no target. ResumeAfterWait passes it to the HUD.
		/// </summary>
		public float distanceToTargetTile {
				get {
						if (targetTile == null) {
								return 0f;
						}
						else {
								return Vector3.Distance(_transform.position, targetTile.tileTransform.position);
						}
				}
		}

		/// <summary>
		/// Rate factor for turnTimer, which Turn sets to 1/turnSpeed or 1/turnAroundSpeed.
		/// </summary>
		private float turnMultiplier = 1f;

		/// <summary>
		/// Caches the transform and creates the distraction list that SetDistractions clears. Both
		/// are needed before Go.
		/// </summary>
		public void Init (AdaptabilityGameManager aManager, AdaptabilityMazeManager aMaze)
		{
		    manager = aManager;
		    maze = aMaze;
				_transform = transform;
				currentDistractions = new List<AdaptabilityDistraction>();
		    initialized = true;
		}

		/// <summary>
		/// paused makes Update return at once. inputDisabled makes CheckInput ignore input; it is
		/// set only for a sprinkler jump and cleared by whichever Update branch runs next.
		/// </summary>
		internal bool paused = false;
		private bool inputDisabled = false;
		/// <summary>
		/// Pausing stops Update and tells the map and the HUD. Unpausing starts ResumeAfterWait,
		/// and pauseWait keeps Update's branches idle until that coroutine finishes.
		/// </summary>
		public void Pause (bool pause)
		{
				paused = pause;
				manager.mapManager.Pause(pause, (countdown || waiting));
				
				if (pause) {
						manager.adaptabilityHUD.Pause(true, 0f, 0f, 0f);
						pauseWait = true;
				}
				else {
						StartCoroutine(ResumeAfterWait());
						// Here to make the timer catch up after a delay
				}
				
		}
		/// <summary>
		/// Waits up to half a second for the HUD to show. If it never does, this gives up and
		/// clears pauseWait. Otherwise the HUD is unpaused and input resumes once half a second
		/// has passed in total.
		/// </summary>
		private IEnumerator ResumeAfterWait ()
		{
				float pauseTimer = 0f;
				while (!manager.adaptabilityHUD.gameObject.activeInHierarchy) {
						if (pauseTimer > 0.5f) {
								// this will keep the pause wait from going on forever if the hud ever stops showing (half second limit)
								pauseWait = false;
								yield break;
						}
						pauseTimer += Time.deltaTime;
						yield return null;
				}
				manager.adaptabilityHUD.Pause(false, forwardSpeed, distanceToTargetTile, maxInputDistance);
				while (pauseTimer < 0.5f) {
						pauseTimer += Time.deltaTime;
						yield return null;
				}
				pauseWait = false;
		}


		/// <summary>
		/// The maze direction at the top of the screen. Only SetDeviceUp changes it, when a
		/// distraction rotates the maze.
		/// </summary>
		private CardinalDirection _deviceUp = CardinalDirection.North;
		public CardinalDirection deviceUp { get { return _deviceUp; } }
		/// <summary>
		/// The side directions step the enum value with wraparound over 0 to 3. For an up value of
		/// 3, right is 3 - 3 = 0, down is 3 - 2 = 1 and left is 3 - 1 = 2.
		/// </summary>
		public CardinalDirection deviceRight { get { return (CardinalDirection)(((int)deviceUp + 1) <= 3 ? ((int)deviceUp + 1) : ((int)deviceUp - 3)); } }
		public CardinalDirection deviceDown { get { return (CardinalDirection)(((int)deviceUp + 2) <= 3 ? ((int)deviceUp + 2) : ((int)deviceUp - 2)); } }
		public CardinalDirection deviceLeft { get { return (CardinalDirection)(((int)deviceUp + 3) <= 3 ? ((int)deviceUp + 3) : ((int)deviceUp - 1)); } }


		/// <summary>
		/// places the ball at the start point and starts it rolling
		/// </summary>
		/// <param name='startDirPoint'>
		/// Start tile and direction.
		/// </param>
		/// <param name='newForwardSpeed'>
		/// Forward speed.
		/// </param>
		/// <param name='wait'>
		/// Whether to run the ready countdown first.
		/// </param>
		public void Go (DirectionalPoint startDirPoint, float newForwardSpeed, bool wait = false)
		{
		  	// DoGo never yields a frame, so all of its placement and setup finishes inside this
		  	// call.
		  	StartCoroutine (DoGo(maze.GetFloorTile(startDirPoint.point), startDirPoint.direction, newForwardSpeed, wait));
		}

		/// <summary>
		/// Running starts only when both the current and target tiles resolve. With wait true, the
		/// countdown branch of Update runs before the ball moves.
		/// </summary>
		private IEnumerator DoGo (AdaptabilityFloorTile startTile, CardinalDirection startDirection, float newForwardSpeed, bool wait = false)
		{
		    if (!initialized) {
			    yield break;
		    }
			SetPosition(startTile, startDirection, true);
		    forwardSpeed = newForwardSpeed;
		    forwardSpeedOriginal = forwardSpeed;
			ballArrow.SetActive(true);
		    if (currentTile != null) {
			    if (targetTile != null) {
				    countdown = wait;
				    running = true;
			    }
			    else {
				    Debug.LogWarning("Target Tile is NULL;  Cannot start.");
			    }
			    yield break;
		    }
		    Debug.LogWarning("Current Tile is NULL;  Cannot start.");
		}


		/// <summary>
		/// Shows the HUD arrow toward the obstruction's end point as a maze direction, with
		/// deviceUp so the HUD can orient it. A sprinkler is also switched on on the tile. Wind
		/// takes the ball's input over and plays the gust on this tile.
		/// </summary>
		private void DoObstructionHud (AdaptabilityObstruction thisObstruction, AdaptabilityFloorTile floorTile)
		{
			CardinalDirection arrowDir = maze.TranslateEndPointToDirection(floorTile.position, thisObstruction.endPoint.point);
			manager.adaptabilityHUD.ShowObstructionHUD(thisObstruction.obstructionType, arrowDir, floorTile, deviceUp);
			if (thisObstruction.obstructionType == AdaptabilityObstructionType.Sprinkler) {
				floorTile.SetSprinkler(true);
			}
			else if (thisObstruction.obstructionType == AdaptabilityObstructionType.Wind) {
				autoInputDirection = true;
				inputDirection = CardinalDirection.Invalid;
				// Parents the wind effect to the tile, 5 units above it, and yaws it to the arrow
				// direction: East 90, South 180, West 270, otherwise 0.
				windParent.transform.parent = floorTile.tileTransform;
				windParent.transform.localPosition = new Vector3(0f, 5f, 0f);
				Vector3 eulerPosition = Vector3.zero;
				if (arrowDir == CardinalDirection.East) {
					eulerPosition = new Vector3(0f, 90f, 0f);
				}
				else if (arrowDir == CardinalDirection.South) {
					eulerPosition = new Vector3(0f, 180f, 0f);
				}
				else if (arrowDir == CardinalDirection.West) {
					eulerPosition = new Vector3(0f, 270f, 0f);
				}
				windParent.localEulerAngles = eulerPosition;
				StartCoroutine(DoWind());
			}
		}

		/// <summary>
		/// Plays a wind sound and shows the wind effect for its particle duration plus 0.1 seconds,
		/// then hides it.
		/// </summary>
		private IEnumerator DoWind ()
		{
			manager.soundControl.PlayRandomSound(AdaptabilitySoundGroups.Wind, 0f, 1f);
			windParent.gameObject.SetActive(true);
			yield return new WaitForSeconds(windEffect.duration + 0.1f);
			windParent.gameObject.SetActive(false);
		}

		/// <summary>
		/// Snaps the ball to the tile centre in x and z, keeping its height, then sets the heading
		/// and the target tile. With turnImmediate these come from TurnImmediate. Everything after
		/// that needs a target; with none, the hazard, obstruction and distraction state is left
		/// unchanged.
		/// </summary>
		private void SetPosition (AdaptabilityFloorTile startTile, CardinalDirection startDirection, bool turnImmediate = false)
		{
			currentTile = startTile;
			targetTile = null;
			if (currentTile != null) {
				Vector3 position = _transform.position;
				position.x = currentTile.tileTransform.position.x;
				position.z = currentTile.tileTransform.position.z;
				_transform.position = position;
				cardinalDirection = startDirection;
				_transform.localRotation = Quaternion.identity;
				if (turnImmediate) {
					TurnImmediate(cardinalDirection);
				}
				else {
					_transform.localEulerAngles = maze.TranslateToEuler(cardinalDirection);
					targetTile = maze.GetNextFloorTile(cardinalDirection, currentTile.position);
				}

				if (targetTile != null) {
					if (cardinalDirection != maze.TranslateToCardinal(_transform.localEulerAngles, AdaptabilityDirection.Forward)) {
						Debug.LogWarning("Rotation or Direction is wrong :: dir = " + cardinalDirection.ToString() + ", rot=" + _transform.rotation.eulerAngles.ToString());
					}
					// If the start tile itself holds an obstruction, targetTile becomes
					// currentTile. The first arrival check then passes at once, and
					// ObstructionHandler acts before the ball moves.
					if (currentTile.tileData.ContainsObstruction(manager.currentDifficulty)) {
						SetObstructionCurrentTile();
						if (!currentObstruction.oneShot || (currentObstruction.oneShot && !currentObstruction.hasPlayed)) {
							DoObstructionHud(currentObstruction, currentTile);
						}
						obstruction = false;
						targetTile = currentTile;
						if (currentObstruction.obstructionType == AdaptabilityObstructionType.Wind) {
							Turn();
						}
					}
					else {
						SetObstruction();
						obstruction = false;
					}
					// Distractions on the start tile fire at once; otherwise the target tile's
					// distractions are loaded for the approach.
					if (currentTile.tileData.ContainsDistraction(manager.currentDifficulty)) {
						SetDistractionsCurrentTile();
						DistractionHandler();
					}
					else {
						SetDistractions();
					}
					// A hazard start tile also becomes the target, so the hazard branch of Update
					// deals with it straight away.
					if (maze.TileIsHazard(currentTile.position)) {
						targetTile = currentTile;
						hazard = true;
					}
					else {
						hazard = maze.TileIsHazard(targetTile.position);
					}

					// Input starts as the start direction, and the HUD arrow shows it converted to
					// screen terms.
					SetForward();
					autoInputDirection = false;
					inputDirection = startDirection;
					inputDirectionOverride = inputDirection;
					manager.adaptabilityHUD.ShowArrow(TranslateCardinalToDevice(startDirection));
				}
			}
		}

		/// <summary>
		/// Loads the obstruction for the current tile, looked up by heading and current difficulty.
		/// SetObstruction does the same for the target tile.
		/// </summary>
		private void SetObstructionCurrentTile ()
		{
			currentObstruction = null;
			currentObstruction = maze.GetTileObtsruction(cardinalDirection, currentTile.position, manager.currentDifficulty);
		}

		/// <summary>
		/// Resets distraction so DistractionHandler fires again for the newly loaded list.
		/// </summary>
		private void SetDistractionsCurrentTile ()
		{
			distraction = false;
			currentDistractions.Clear();
			currentDistractions = maze.GetTileDistractions(cardinalDirection, currentTile.position, manager.currentDifficulty);
			tileHasDistractions = (currentDistractions.Count > 0) ? true : false;
		}

		private void SetObstruction ()
		{
			currentObstruction = null;
			currentObstruction = maze.GetTileObtsruction(cardinalDirection, targetTile.position, manager.currentDifficulty);
		}

		private void SetDistractions ()
		{
			distraction = false;
			currentDistractions.Clear();
			currentDistractions = maze.GetTileDistractions(cardinalDirection, targetTile.position, manager.currentDifficulty);
			tileHasDistractions = (currentDistractions.Count > 0) ? true : false;
		}

		/// <summary>
		/// Runs only after Init and Go, and only while not paused. Input is read first, then one
		/// branch runs in priority order: countdown, obstruction, turning, hazard, waiting, hole,
		/// arrival, approach, rolling. Turning is checked before hazard, so the reverse turn in
		/// DoIntoWater can finish while its hazard flag is still set.
		/// </summary>
		private void Update ()
		{
				if (paused) {
						return;
				}

			
				if (initialized && running) {
						CheckInput();
						if (!pauseWait) {
								// ReadyCountdownFeedback sets countdownFeedback before its first
								// yield, so this block runs once per countdown.
								if (countdown) {
										if (!countdownFeedback) {
												inputDisabled = false;
												StartCoroutine(ReadyCountdownFeedback());
												manager.mapManager.EnablePlayerHelp(true, 5f);
										}
								}
								else if (obstruction) {
										if (!obstructionFeedback) {
												StartCoroutine(DoObstructionFeedback());
										}

								}
								else if (turning) {
										// turnTimer goes from 0 to 1 at turnMultiplier per second.
										// The lerped yaw is applied until it reaches 1, and then
										// the exact heading is set.
										inputDisabled = false;
										turnTimer += Time.deltaTime*turnMultiplier;
										Vector3 lerpRotation = Vector3.Lerp(turnStart, turnEnd, turnTimer);
										lerpRotation.x = 0f;
										lerpRotation.z = 0f;
										// When the turn finishes, the heading is committed and the
										// target is recomputed from the tile the turn happened on.
										// Hazard, obstruction and distraction data are then loaded
										// for that new target.
										if (turnTimer >= 1f) {
												_transform.localEulerAngles = maze.TranslateToEuler(nextCardinalDirection);
												cardinalDirection = nextCardinalDirection;
												nextCardinalDirection = CardinalDirection.Invalid;
												// After a forced turn, the player's stored choice is
												// put back. If no press is held, it is cleared and
												// the arrow hidden, so no earlier choice carries
												// over.
												if (autoInputDirection) {
														autoInputDirection = false;
														inputDirection = inputDirectionOverride;
														if (!mouseDown) {
																inputDirection = CardinalDirection.Invalid;
																inputDirectionOverride = CardinalDirection.Invalid;
																manager.adaptabilityHUD.HideArrow();
														}
												}
												targetTile = maze.GetNextFloorTile(cardinalDirection, currentTile.position);
												SetForward();
												if (targetTile != null) {
														// A hazard flag that is already set is kept rather
														// than recomputed.
														if (!hazard)
														{
																hazard = maze.TileIsHazard(targetTile.position);
														}
														SetObstruction();
														SetDistractions();
												}
												manager.adaptabilityHUD.HideDirectionHUD();
												obstructionHUDShown = false;
												turning = false;
										}
										else {
												_transform.localEulerAngles = lerpRotation;
										}
										
								}
								else if (hazard) {
										if (!hazardFeedback) {
												inputDisabled = false;
												StartCoroutine(DoHazardFeedback());
										}
								}
								else if (waiting) {
										// The ball is stopped where there is no straight path. If
										// only one side is open it turns that way itself. If
										// neither side is open it reverses and takes a dead-end
										// penalty; a random perpendicular input is stored, and the
										// reverse Turn passes it to GetTurnAngles. If both sides
										// are open it waits for the player to pick one.
										inputDisabled = false;
										if (!CanMoveRight() || !CanMoveLeft()) {
												if (CanMoveRight()) {
														autoInputDirection = true;
														inputDirectionOverride = inputDirection;
														inputDirection = maze.TranslateToCardinal(cardinalDirection, AdaptabilityDirection.Right);
														Turn();
												}
												else if (CanMoveLeft()) {
														autoInputDirection = true;
														inputDirectionOverride = inputDirection;
														inputDirection = maze.TranslateToCardinal(cardinalDirection, AdaptabilityDirection.Left);
														Turn();
												}
												else {
														if ((cardinalDirection == CardinalDirection.North) || (cardinalDirection == CardinalDirection.South)) {
																autoInputDirection = true;
																inputDirectionOverride = inputDirection;
																inputDirection = (Random.Range(0, 2) == 0) ? CardinalDirection.East : CardinalDirection.West;
														}
														else if ((cardinalDirection == CardinalDirection.East) || (cardinalDirection == CardinalDirection.West)) {
																autoInputDirection = true;
																inputDirectionOverride = inputDirection;
																inputDirection = (Random.Range(0, 2) == 0) ? CardinalDirection.North : CardinalDirection.South;
														}
														Turn(true);
														DoPenalty(manager.deadEndPenalty, 0.5f, maze.TileOnTopRow(currentTile, deviceUp));
												}
												waiting = false;
										}
										else if (maze.TranslateCardinalToAdaptabilityDirection(cardinalDirection, inputDirection) == AdaptabilityDirection.Left &&
											CanMoveLeft()) {
												Turn();
												waiting = false;
										}
										else if (maze.TranslateCardinalToAdaptabilityDirection(cardinalDirection, inputDirection) == AdaptabilityDirection.Right &&
											CanMoveRight()) {
												Turn();
												waiting = false;
										}
										else {
												inputDisabled = false;
										}
								}
								else if (manager.IsCurrentEndPoint(targetTile)) {
										// This is checked before arrival, so once the hole is the
										// target, DoIntoHole moves the ball in. GameOverFeedback
										// clears running, so this starts once.
										StartCoroutine(GameOverFeedback());
								}
								else if (CloseEnoughOrPast(_transform.position, targetTile.tileTransform.position, 0.025f, cardinalDirection)) 
								{
										// Arrival: the ball is within 0.025 units of the target
										// centre, or has passed it along the heading.
										inputDisabled = false;
										// bonusHasPlayed stops a collected bonus from paying out
										// twice.
										if (targetTile.tileData.bonus && !targetTile.tileData.bonusHasPlayed) {
												DoBonus(targetTile.tileData.bonusAmount, maze.TileOnTopRow(currentTile, deviceUp));
										}
										// A sprinkler returns true and sets obstruction, so the
										// obstruction branch takes over next frame. Wind returns
										// false after redirecting inputDirection, which the turn
										// check below then uses.
										if (currentObstruction != null) {
												obstruction = ObstructionHandler();
										}
										if (!obstruction) {
												// A requested side turn is taken only if that side
												// is open from the target tile; otherwise the ball
												// carries on straight.
												bool canMove = true;
												if (maze.TranslateCardinalToAdaptabilityDirection(cardinalDirection, inputDirection) == AdaptabilityDirection.Left) {
														if (CanMoveLeft()) {
																canMove = false;
																Turn();
														}
												}
												else if (maze.TranslateCardinalToAdaptabilityDirection(cardinalDirection, inputDirection) == AdaptabilityDirection.Right) {
														if (CanMoveRight()) {
																canMove = false;
																Turn();
														}
												}
												if (canMove) {
														currentTile = targetTile;
														targetTile = maze.GetNextFloorTile(cardinalDirection, currentTile.position);
														// No next tile, or the maze returning the same tile,
														// means a stop: the ball is centred and the waiting
														// branch takes over.
														if ((targetTile == null) || targetTile.position.Equals(currentTile.position)) {
																waiting = true;
																Vector3 position = _transform.position;
																position.x = currentTile.tileTransform.position.x;
																position.z = currentTile.tileTransform.position.z;
																_transform.position = position;
														}
														else {
																manager.adaptabilityHUD.HideDirectionHUD();
																obstructionHUDShown = false;
																hazard = maze.TileIsHazard(targetTile.position);
																SetObstruction();
																SetDistractions();
																// On a hazard target the ball does not move this
																// frame; next frame the hazard branch starts the
																// water or sand sequence.
																if (!hazard) {
																		MoveForward();
																}
														}
												}
										}
								}
								else if (CloseEnoughButNotPast(_transform.position, targetTile.tileTransform.position, maxInputDistance, cardinalDirection))
								{
										// Approach zone: the ball is before the target and within
										// maxInputDistance on the heading axis. Distractions fire
										// once and the obstruction HUD shows once per target.
										// Speed follows the current tile's type as a multiple of
										// the original speed; for example, 50 with a rough
										// modifier of 0.6 gives 30.
										inputDisabled = false;
										DistractionHandler();
										if (currentObstruction != null && !obstructionHUDShown) {
												obstructionHUDShown = true;
												if (!currentObstruction.oneShot || (currentObstruction.oneShot && !currentObstruction.hasPlayed)) {
													DoObstructionHud(currentObstruction, targetTile);
												}
										}
										if (currentTile.tileData.tileType == AdaptabilityTileType.Rough) {
												forwardSpeed = forwardSpeedOriginal * roughSpeedModifier;
										}
										else if (currentTile.tileData.tileType == AdaptabilityTileType.Green) {
												forwardSpeed = forwardSpeedOriginal * greenSpeedModifier;
										}
										else {
												forwardSpeed = forwardSpeedOriginal;
										}

										MoveForward();
								}
								else {
										MoveForward();
								}
						}
				}
		}

		/// <summary>
		/// Turns the heading into a unit vector on the XZ plane: North is +z, East +x, South -z and
		/// West -x. Invalid leaves a zero vector, so MoveForward then does not move the ball.
		/// </summary>
		private void SetForward ()
		{
				forward = new Vector3(0f, 0f, 0f);
				switch (cardinalDirection) {
				case CardinalDirection.North:
						forward = new Vector3(0f, 0f, 1f);
						break;
				case CardinalDirection.East:
						forward = new Vector3(1f, 0f, 0f);
						break;
				case CardinalDirection.South:
						forward = new Vector3(0f, 0f, -1f);
						break;
				case CardinalDirection.West:
						forward = new Vector3(-1f, 0f, 0f);
						break;
				}
				forward.Normalize();
		}

		/// <summary>
		/// Adds the rotation to the running total and lets the map manager roll it over by
		/// reference. The rounded angle then maps to the direction at the top of the screen; angles
		/// other than 0, 90, 180 and 270 leave deviceUp unchanged. For example, one +90 rotation
		/// from 0 gives East.
		/// </summary>
		private void SetDeviceUp (float rotation)
		{
				mapRotation += rotation;
				manager.mapManager.RotationRollOver(ref mapRotation);
				switch (Mathf.RoundToInt(mapRotation)) {
				case 0:
						_deviceUp = CardinalDirection.North;
						break;
				case 90:
						_deviceUp = CardinalDirection.East;
						break;
				case 180:
						_deviceUp = CardinalDirection.South;
						break;
				case 270:
						_deviceUp = CardinalDirection.West;
						break;
				}
		}

		private Vector3 forward;

		private float mapRotation = 0f;
		/// <summary>
		/// Moves the ball by a frame-rate independent step; at speed 50 and a deltaTime of 0.02, it
		/// moves 1 unit along forward.
		/// </summary>
		private void MoveForward ()
		{
				Vector3 deltaMovement = forward * forwardSpeed * Time.deltaTime;
				_transform.localPosition += deltaMovement;
		}

		/// <summary>
		/// Start and end yaw of the current turn, stored as Euler angles with only y set.
		/// </summary>
		private Vector3 turnStart;
		private Vector3 turnTemp;
		private Vector3 turnEnd;

		private float turnTimer;

		/// <summary>
		/// Starts a turn at the target tile, which becomes the current tile, and Update animates
		/// it; a call during a running turn is ignored. A normal turn ends on inputDirection, and a
		/// reverse ends on the opposite of the heading. The ball is snapped to the tile centre so
		/// the new heading starts from there.
		/// </summary>
		public void Turn (bool isReverse = false)
		{
		    if (turning) {
			    // Already doing it
			    return;
		    }
		    turning = true;
		    currentTile = targetTile;
		    if (!isReverse) {
			    nextCardinalDirection = inputDirection;
		    }
		    else {
			    switch (cardinalDirection) {
			    case CardinalDirection.North:
				    nextCardinalDirection = CardinalDirection.South;
				    break;
			    case CardinalDirection.South:
				    nextCardinalDirection = CardinalDirection.North;
				    break;
			    case CardinalDirection.East:
				    nextCardinalDirection = CardinalDirection.West;
				    break;
			    case CardinalDirection.West:
				    nextCardinalDirection = CardinalDirection.East;
				    break;
			    }
		    }
		
		    if (currentTile != null) {
				    Vector3 position = _transform.position;
				    position.x = currentTile.tileTransform.position.x;
				    position.z = currentTile.tileTransform.position.z;
				    _transform.position = position;
		    }
			// The maze returns the start yaw in x and the end yaw in y, based on the old heading,
			// the new heading and the side turned to.
			Vector2 turnAngles = maze.GetTurnAngles(cardinalDirection, nextCardinalDirection, maze.TranslateCardinalToAdaptabilityDirection(cardinalDirection, inputDirection));
		    turnStart = new Vector3(0f, turnAngles.x, 0f);
		    turnEnd = new Vector3(0f, turnAngles.y, 0f);
		    _transform.localRotation = Quaternion.identity;
		    _transform.localEulerAngles = turnStart;
		    turnTimer = 0f;
		    // For example, a turnSpeed of 0.25 gives a multiplier of 4, so turnTimer reaches 1
		    // after a quarter second.
		    turnMultiplier = 1f / turnSpeed;
		    if (isReverse) {
				turnMultiplier = 1f / turnAroundSpeed;
		    }
		}

		/// <summary>
		/// Sets the heading with no animation and targets the next tile along it. SetPosition uses
		/// it when placing the ball.
		/// </summary>
		private void TurnImmediate (CardinalDirection endDirection)
		{
			cardinalDirection = endDirection;
			nextCardinalDirection = CardinalDirection.Invalid;
			_transform.localEulerAngles = maze.TranslateToEuler(cardinalDirection);
			SetForward();
			targetTile = maze.GetNextFloorTile(cardinalDirection, currentTile.position);
		}

		/// <summary>
		/// Sprinkler jump. The controller flies at a fixed height of 100 to the end tile over
		/// duration seconds, with x and z lerped and the ball scaled by ballFlightSizeCurve. A
		/// one-second bounce then scales it by ballBounceCurve. It lands at the tile centre at the
		/// ball's height, its scale is restored, and Go restarts it there at the original speed
		/// with no countdown.
		/// </summary>
		private IEnumerator DoJumpTo (DirectionalPoint endPoint, float duration)
		{
			Vector3 startPos = ballAnimationParent.position;
			Vector3 lerpPos = startPos;
			lerpPos.y = 100f;
			Vector3 endPos = maze.GetFloorTile(endPoint.point).tileTransform.position;
			endPos.y = GolfBallTransform.position.y;
			Vector3 startSize = GolfBallTransform.localScale;
			Vector3 lerpSize = startSize;
			manager.adaptabilityHUD.HideDirectionHUD();
			ballArrow.SetActive(false);
			manager.soundControl.PlaySound(AdaptabilitySoundEffects.Sprinkler, 0f, 1f);

			float timer = 0f;
			float inverseTime = 1f / duration;
			// timer can end slightly above 1; the landing position is set exactly after the
			// bounce.
			while (timer < 1f) {
				timer += (Time.deltaTime * inverseTime);
				lerpPos.x = Mathf.Lerp(startPos.x, endPos.x, timer);
				lerpPos.z = Mathf.Lerp(startPos.z, endPos.z, timer);
				lerpSize.x = ballFlightSizeCurve.Evaluate(timer) * startSize.x;
				lerpSize.y = ballFlightSizeCurve.Evaluate(timer) * startSize.y;
				lerpSize.z = ballFlightSizeCurve.Evaluate(timer) * startSize.z;
				transform.position = lerpPos;
				GolfBallTransform.localScale = lerpSize;
				yield return null;
			}
			timer = 0f;
			inverseTime = 1f;
			while (timer < 1f) {
				timer += (Time.deltaTime * inverseTime);
				lerpSize.x = ballBounceCurve.Evaluate(timer) * startSize.x;
				lerpSize.y = ballBounceCurve.Evaluate(timer) * startSize.y;
				lerpSize.z = ballBounceCurve.Evaluate(timer) * startSize.z;
				GolfBallTransform.localScale = lerpSize;
				yield return null;
			}
			transform.position = endPos;
			transform.localRotation = Quaternion.identity;
			GolfBallTransform.localScale = startSize;
			Go(new DirectionalPoint(endPoint.point, endPoint.direction), forwardSpeedOriginal);
			// Overrides the input direction that SetPosition set during Go.
			inputDirection = CardinalDirection.Invalid;
			obstructionHUDShown = false;
			ballArrow.SetActive(true);
		}

		/// <summary>
		/// Rolls the ball model into the hole at forwardSpeed times the horizontal curve, evaluated
		/// at the fraction of the distance covered. Scale follows the size curve over elapsed
		/// seconds. The sink sound plays once at 90% of the distance, for example 9 of 10 units.
		/// The ball is hidden once it is within 1 unit of the hole or past it.
		/// </summary>
		private IEnumerator DoIntoHole ()
		{
			ballArrow.SetActive(false);
			SetForward();
			Vector3 startScale = GolfBallTransform.localScale;
			Vector3 lerpScale = startScale;
			Vector3 startPos = GolfBallTransform.position;
			float holeDistance = Vector3.Distance(GolfBallTransform.position, targetTile.tileTransform.position);
			float posPercentage = 0f;
			bool sinkSoundPlayed = false;
			float timer = 0f;
			while (!CloseEnoughOrPast(GolfBallTransform.position, targetTile.tileTransform.position, 1f, cardinalDirection)) {
				posPercentage = (Vector3.Distance(startPos, GolfBallTransform.position) / holeDistance);
				timer += Time.deltaTime;
				Vector3 deltaMoveY = forward * forwardSpeed * ballIntoHoleHorizontalSpeedCurve.Evaluate(posPercentage) * Time.deltaTime;
				GolfBallTransform.position += deltaMoveY;
				lerpScale.x = startScale.x * ballIntoHoleSizeCurve.Evaluate(timer);
				lerpScale.y = startScale.y * ballIntoHoleSizeCurve.Evaluate(timer);
				lerpScale.z = startScale.z * ballIntoHoleSizeCurve.Evaluate(timer);
				GolfBallTransform.localScale = lerpScale;
				if (posPercentage >= 0.9f) {
					if (!sinkSoundPlayed) {
						sinkSoundPlayed = true;
						manager.soundControl.PlaySound(AdaptabilitySoundEffects.GolfballSink, 0f, 1f);
					}
				}
				yield return null;
			}
			GolfBallTransform.gameObject.SetActive(false);
		}

		/// <summary>
		/// Moves the ball's animation parent until it is within 1 unit of the water tile, then
		/// plays BallIntoWater. The frame yielded after Play lets isPlaying report the clip. The
		/// splash restarts on the first loop pass, and the water penalty is applied once, 0.5
		/// seconds in. The ball is then restored and reversed off the water, and rolls again 0.25
		/// seconds after Update finishes the turn.
		/// </summary>
		public IEnumerator DoIntoWater ()
		{
			Vector3 ballStartPos = ballAnimationParent.localPosition;
			Vector3 ballStartScale = GolfBallTransform.localScale;
			SetForward();
			ballArrow.SetActive(false);
			inputDirection = CardinalDirection.Invalid;
			manager.adaptabilityHUD.HideArrow();
			while (!CloseEnoughOrPast(ballAnimationParent.position, targetTile.tileTransform.position, 1f, cardinalDirection)) {
				Vector3 deltaMoveY = forward * forwardSpeed * Time.deltaTime;
				ballAnimationParent.position += deltaMoveY;
				yield return null;
			}
			ballAnimationParent.animation.Play("BallIntoWater");
			manager.soundControl.PlaySound(AdaptabilitySoundEffects.GolfballHitWater, 0f, 1f);
			bool splashed = false;
			bool tempPenalty = false;
			yield return null;
			float animPosition = 0f;
			while (ballAnimationParent.animation.isPlaying) {
				animPosition += Time.deltaTime;
				if (!splashed)
				{
					splashed = true;
					waterEffect.Stop();
					waterEffect.time = 0f;
					waterEffect.Play();
				}
				if (animPosition >= 0.5f) {
						if (!tempPenalty) {
								tempPenalty = true;
								DoPenalty(manager.waterPenalty, 0f, maze.TileOnTopRow(currentTile, deviceUp));
						}
				}
				yield return null;
			}
			RollBall(false);
			ballArrow.SetActive(true);
			ballAnimationParent.localPosition = ballStartPos;
			GolfBallTransform.localScale = ballStartScale;
			// Targeting the current tile makes Turn keep the ball on the tile it came from.
			targetTile = currentTile;
			Turn(true);
			while (turning) {
			    yield return null;
			}
			yield return new WaitForSeconds(0.25f);
			RollBall(true);
		}

		/// <summary>
		/// Keeps rolling until the ball is within 20 units before the sand tile on its heading. It
		/// then plays the spray, applies the sand penalty and makes the sand tile current.
		/// DoHazardFeedback afterwards sets the target back to this tile.
		/// </summary>
		public IEnumerator DoIntoSand ()
		{
			SetForward();
			while (!CloseEnoughButNotPast(_transform.position, targetTile.tileTransform.position, 20f, cardinalDirection)) {
					MoveForward();
					yield return null;
			}
			sandEffect.Stop();
			sandEffect.time = 0f;
			sandEffect.Play();
			DoPenalty(manager.sandPenalty, 0.5f, maze.TileOnTopRow(currentTile, deviceUp));
			manager.soundControl.PlaySound(AdaptabilitySoundEffects.Sand_Spray, 0f, 1f);
			currentTile = targetTile;
			if (CanMoveForward()) {
					targetTile = maze.GetNextFloorTile(cardinalDirection, currentTile.position);
			}
		}

		/// <summary>
		/// Euclidean distance test over all three axes.
		/// </summary>
		public bool CloseEnough (Vector3 firstVector, Vector3 secondVector, float tolerance)
		{
				return (Vector3.Distance(firstVector, secondVector) <= tolerance);
		}

		/// <summary>
		/// Tests one axis, chosen by heading: true while the first point has not passed the second
		/// and is within tolerance. For example, heading North at z 95 against 100 with tolerance
		/// 20 gives -5 ≤ 0 and 5 ≤ 20, so true; at z 101 it is false. An Invalid heading gives
		/// false.
		/// </summary>
		public bool CloseEnoughButNotPast (Vector3 firstVector, Vector3 secondVector, float tolerance, CardinalDirection heading)
		{
				switch (heading) {
				case CardinalDirection.North:
						return ((firstVector.z - secondVector.z) <= 0f && (Mathf.Abs(firstVector.z - secondVector.z) <= tolerance));
				case CardinalDirection.South:
						return ((firstVector.z - secondVector.z) >= 0f && (Mathf.Abs(firstVector.z - secondVector.z) <= tolerance));
				case CardinalDirection.East:
						return ((firstVector.x - secondVector.x) <= 0f && (Mathf.Abs(firstVector.x - secondVector.x) <= tolerance));
				case CardinalDirection.West:
						return ((firstVector.x - secondVector.x) >= 0f && (Mathf.Abs(firstVector.x - secondVector.x) <= tolerance));
				default:
						return false;
				}
		}
		/// <summary>
		/// True once the first point is at or past the second along the heading, or within
		/// tolerance of it on either side. For example, heading West at x 49.99 against 50 gives
		/// -0.01 ≤ 0, so true. An Invalid heading gives false.
		/// </summary>
		public bool CloseEnoughOrPast (Vector3 firstVector, Vector3 secondVector, float tolerance, CardinalDirection heading)
		{
				switch (heading) {
				case CardinalDirection.North:
						return ((firstVector.z - secondVector.z) >= 0f || (Mathf.Abs(firstVector.z - secondVector.z) <= tolerance));
				case CardinalDirection.South:
						return ((firstVector.z - secondVector.z) <= 0f || (Mathf.Abs(firstVector.z - secondVector.z) <= tolerance));
				case CardinalDirection.East:
						return ((firstVector.x - secondVector.x) >= 0f || (Mathf.Abs(firstVector.x - secondVector.x) <= tolerance));
				case CardinalDirection.West:
						return ((firstVector.x - secondVector.x) <= 0f || (Mathf.Abs(firstVector.x - secondVector.x) <= tolerance));
				default:
						return false;
				}
		}
		/// <summary>
		/// Asks the maze whether the side, taken relative to the current heading, is open from the
		/// tile. A null tile gives false.
		/// </summary>
		private bool CanMoveDirection (AdaptabilityDirection dir, AdaptabilityFloorTile tile)
		{
				if (tile != null) {
						return maze.CanMoveDirection(cardinalDirection, dir, tile.position);
				}
				return false;
		}

		/// <summary>
		/// The same check with an absolute direction, passing the tile's x and y grid coordinates.
		/// </summary>
		private bool CanMoveCardinalDirection (CardinalDirection dir, AdaptabilityFloorTile tile)
		{
			if (tile != null) {
				return maze.CanMoveDirection(dir, tile.position.x, tile.position.y);
			}
			return false;
		}

		/// <summary>
		/// Device-relative checks: deviceUp and its neighbours turn the screen direction into a
		/// maze direction, which is tested from the target tile.
		/// </summary>
		private bool CanMoveDeviceUp ()
		{
			return CanMoveCardinalDirection(deviceUp, targetTile);
		}
		private bool CanMoveDeviceDown ()
		{
			return CanMoveCardinalDirection(deviceDown, targetTile);
		}
		private bool CanMoveDeviceRight ()
		{
			return CanMoveCardinalDirection(deviceRight, targetTile);
		}
		private bool CanMoveDeviceLeft ()
		{
			return CanMoveCardinalDirection(deviceLeft, targetTile);
		}

		private bool CanMoveLeft ()
		{
				return CanMoveDirection(AdaptabilityDirection.Left, targetTile);
		}

		private bool CanMoveRight ()
		{
				return CanMoveDirection(AdaptabilityDirection.Right, targetTile);
		}

		private bool CanMoveForward ()
		{
				return CanMoveDirection(AdaptabilityDirection.Forward, targetTile);
		}

		/// <summary>
		/// Lists the screen directions open from the target tile that are turns, leaving out the
		/// screen axis the ball travels along. Entries are screen-relative: North means the
		/// device-up maze direction is open. For example, heading East with deviceUp North, only
		/// North and South can appear.
		/// </summary>
		public List<CardinalDirection> CanMoveDirectionsList ()
		{
			List<CardinalDirection> result = new List<CardinalDirection>();
			if (CanMoveDeviceUp() && (cardinalDirection != deviceUp) && (cardinalDirection != deviceDown))
			{
				result.Add(CardinalDirection.North);
			}
			if (CanMoveDeviceDown() && (cardinalDirection != deviceDown) && (cardinalDirection != deviceUp))
			{
				result.Add(CardinalDirection.South);
			}
			if (CanMoveDeviceRight() && (cardinalDirection != deviceRight) && (cardinalDirection != deviceLeft))
			{
				result.Add(CardinalDirection.East);
			}
			if (CanMoveDeviceLeft() && (cardinalDirection != deviceLeft) && (cardinalDirection != deviceRight))
			{
				result.Add(CardinalDirection.West);
			}
			return result;
		}

		/// <summary>
		/// Reads at most one swipe per movement step plus one arrow key per frame. The screen
		/// direction is mapped through deviceUp, Right, Down and Left into a maze direction for
		/// inputDirection, and the screen direction itself is kept for the HUD arrow.
		/// </summary>
		private void CheckInput ()
		{
			if (inputDisabled) {
				return;
			}
			mouseDown = false;
			if (InputEx.GetMouseButtonDown(0)) {
				touchPosition = InputEx.mousePosition;
				oldTouchPosition = touchPosition;
			}
			if (InputEx.GetMouseButton(0)) {
				mouseDown = true;
				touchPosition = InputEx.mousePosition;
				// A held press becomes a swipe once it has moved touchSensitivity pixels from the
				// reference point; the larger axis wins, and ties go horizontal. For example,
				// (100,100) to (112,105) is a distance of 13 with 12 ≥ 5, so right. The reference
				// then resets, so a long drag can produce several swipes.
				if (Vector3.Distance(touchPosition, oldTouchPosition) >= touchSensitivity) {
					
					float xDif = Mathf.Abs(oldTouchPosition.x - touchPosition.x);
					float yDif = Mathf.Abs(oldTouchPosition.y - touchPosition.y);
					if (xDif >= yDif) {
							if (touchPosition.x > oldTouchPosition.x) {
									//right
									inputDirectionOverride = deviceRight;
									arrowInputDirection = CardinalDirection.East;
									inputSwoosh = true;
							}
							else {
									//left
									inputDirectionOverride = deviceLeft;
									arrowInputDirection = CardinalDirection.West;
									inputSwoosh = true;
							}
					}
					else if (touchPosition.y > oldTouchPosition.y) {
							//up
							inputDirectionOverride = deviceUp;
							arrowInputDirection = CardinalDirection.North;
							inputSwoosh = true;
					}
					else {
							//down
							inputDirectionOverride = deviceDown;
							arrowInputDirection = CardinalDirection.South;
							inputSwoosh = true;
					}
					oldTouchPosition = touchPosition;
					if (inputDirectionOverride != inputDirection) {
						inputDirection = inputDirectionOverride;
					}
				}
			}
			// Arrow keys are read after swipes and win when both happen in one frame.
			if (Input.GetKeyDown(KeyCode.RightArrow)) {
					inputDirectionOverride = deviceRight;
					arrowInputDirection = CardinalDirection.East;
					inputSwoosh = true;
			}
			else if (Input.GetKeyDown(KeyCode.LeftArrow)) {
					inputDirectionOverride = deviceLeft;
					arrowInputDirection = CardinalDirection.West;
					inputSwoosh = true;
			}
			else if (Input.GetKeyDown(KeyCode.UpArrow)) {
					inputDirectionOverride = deviceUp;
					arrowInputDirection = CardinalDirection.North;
					inputSwoosh = true;
			}
			else if (Input.GetKeyDown(KeyCode.DownArrow)) {
					inputDirectionOverride = deviceDown;
					arrowInputDirection = CardinalDirection.South;
					inputSwoosh = true;
			}
			if (inputDirectionOverride != inputDirection) {
				inputDirection = inputDirectionOverride;
			}

			// Arrow HUD
			if (arrowInputDirection != arrowInputDirectionPrevious) {
			    // Copying the value back stops the arrow being shown again next frame. The woosh
			    // runs as an interruptable coroutine on the sound control.
			    arrowInputDirectionPrevious = arrowInputDirection;
				manager.adaptabilityHUD.ShowArrow(arrowInputDirection);	
				if ((inputDirectionOverride == inputDirection) && inputSwoosh) {
					inputSwoosh = false;
					StartCoroutine(manager.soundControl.PlayInterruptable(AdaptabilitySoundEffects.InputWoosh, 0f, 1f));
				}
			}
		}

		/// <summary>
		/// Stops the state machine and the timer, waits for the hole animation, then reports the
		/// maze as finished.
		/// </summary>
		private IEnumerator GameOverFeedback ()
		{
			running = false;
			manager.StopTimer();
			yield return StartCoroutine(DoIntoHole());
			manager.MazeFinished();
		}

		/// <summary>
		/// Stops the timer during the HUD countdown, then restarts it and starts the roll
		/// animation. Clearing countdown lets Update move the ball.
		/// </summary>
		private IEnumerator ReadyCountdownFeedback ()
		{
		    if (countdownFeedback) {
			    yield break;
		    }
		    countdownFeedback = true;
		    manager.StopTimer();
			yield return StartCoroutine(manager.adaptabilityHUD.ReadyCountdownAnim());
			manager.StartTimer();
			RollBall(true);
		    countdownFeedback = false;
		    countdown = false;
		}

		/// <summary>
		/// Runs the water or sand sequence for the target tile's type; any other type does nothing.
		/// Afterwards the target becomes the current tile, so the next Update's arrival branch
		/// picks the way on.
		/// </summary>
		private IEnumerator DoHazardFeedback ()
		{
		    if (hazardFeedback) {
			    yield break;
		    }
		    hazardFeedback = true;
			switch (targetTile.tileData.tileType) {
				case AdaptabilityTileType.Water:
					yield return StartCoroutine(DoIntoWater());
					break;
				case AdaptabilityTileType.Sand:
					yield return StartCoroutine(DoIntoSand());
					break;
			}
		    hazardFeedback = false;
		    hazard = false;
			targetTile = currentTile;
		}

	/// <summary>
	/// Triggers the obstruction on arrival. A sprinkler returns true, which starts
	/// DoObstructionFeedback. Wind points inputDirection at its end point and returns false. A
	/// one-shot obstruction acts only until hasPlayed, which is set for any obstruction passed in.
	/// </summary>
	private bool ObstructionHandler ()
		{
			bool isFeedback = false;
			if (currentObstruction != null) {
				if (!currentObstruction.oneShot || (currentObstruction.oneShot && !currentObstruction.hasPlayed)) {
					switch (currentObstruction.obstructionType) {
						case AdaptabilityObstructionType.Sprinkler:
							isFeedback = true;
							break;
						case AdaptabilityObstructionType.Wind:
							inputDirection = maze.TranslateEndPointToDirection(targetTile.position, currentObstruction.endPoint.point);
							break;
					}
				}
				currentObstruction.hasPlayed = true;
			}

			return isFeedback;
		}

		/// <summary>
		/// Fires each distraction of the tile once, guarded by distraction. The map distractions go
		/// to the map manager with their duration; MazeRotate turns the maze along with the input
		/// mapping.
		/// </summary>
		private void DistractionHandler ()
		{
				if (distraction) {
						return;
				}

				distraction = true;
				if (tileHasDistractions) {
						foreach(AdaptabilityDistraction dis in currentDistractions) {
								switch (dis.distractionType) {
										case AdaptabilityDistractionType.MapZoom:
												manager.mapManager.ZoomTheCamera(dis.duration, true, false);
												break;
										case AdaptabilityDistractionType.MapSpin:
												manager.mapManager.SpinTheCamera(dis.duration);
												break;
										case AdaptabilityDistractionType.MazeRotate:
												RotateMaze(dis.rotation);
												break;
										case AdaptabilityDistractionType.MapBallHide:
												manager.mapManager.HideTheBall(dis.duration, false);
												break;
										case AdaptabilityDistractionType.MapHide:
												manager.mapManager.HideTheCamera(dis.duration, false, false);
												break;
								}
						}
				}
		}

		/// <summary>
		/// Rotates the camera, bonuses and hole by the angle. It then brings the HUD arrow and
		/// deviceUp in line, so screen input still matches the maze.
		/// </summary>
		private void RotateMaze (float rotation)
		{
				manager.soundControl.PlayRandomSound(AdaptabilitySoundGroups.Rotate, 0f, 1f);
				manager.mapManager.RotateTheCamera(rotation);
				maze.RotateBonuses(rotation);
				maze.RotateHole(rotation);
				RotateArrowInput(rotation);
				SetDeviceUp(rotation);
		}

		/// <summary>
		/// Turns the screen arrow against the maze rotation so it still points the same maze way.
		/// With +90, East becomes North, which matches TranslateCardinalToDevice once deviceUp
		/// becomes East. Only ±90 are handled; any other angle leaves the arrow unchanged.
		/// </summary>
		private void RotateArrowInput (float rotation)
		{
				if (rotation == 90f) {
						if (arrowInputDirection == CardinalDirection.North) {
								arrowInputDirection = CardinalDirection.West;
						}
						else if (arrowInputDirection == CardinalDirection.East) {
								arrowInputDirection = CardinalDirection.North;
						}
						else if (arrowInputDirection == CardinalDirection.South) {
								arrowInputDirection = CardinalDirection.East;
						}
						else if (arrowInputDirection == CardinalDirection.West) {
								arrowInputDirection = CardinalDirection.South;
						}
				}
				if (rotation == -90f) {
						if (arrowInputDirection == CardinalDirection.North) {
								arrowInputDirection = CardinalDirection.East;
						}
						else if (arrowInputDirection == CardinalDirection.East) {
								arrowInputDirection = CardinalDirection.South;
						}
						else if (arrowInputDirection == CardinalDirection.South) {
								arrowInputDirection = CardinalDirection.West;
						}
						else if (arrowInputDirection == CardinalDirection.West) {
								arrowInputDirection = CardinalDirection.North;
						}
				}
		}

		/// <summary>
		/// Plays the bonus sound, removes the bonus from the tile, tells the manager and redraws
		/// the tile. topEdge comes from whether the current tile is on the top row for the current
		/// deviceUp.
		/// </summary>
		private void DoBonus (int bonusAmount, bool topEdge = false)
		{
			manager.soundControl.PlaySound(AdaptabilitySoundEffects.Bonus, 0f, 1f);
			targetTile.SetBonus(false);
			manager.DoBonus(bonusAmount, topEdge);
			targetTile.Refresh();
		}

		/// <summary>
		/// Plays the penalty sound, passes the amount, yOffset and topEdge to the manager, and
		/// redraws the target tile.
		/// </summary>
		private void DoPenalty (int penaltyAmount, float yOffset = 0.5f, bool topEdge = false)
		{
			manager.soundControl.PlaySound(AdaptabilitySoundEffects.Penalty, 0f, 1f);
			manager.DoPenalty(penaltyAmount, yOffset, topEdge);
			targetTile.Refresh();
		}

	/// <summary>
	/// Stops the game timer for the obstruction. For a sprinkler, input is disabled, the HUD arrow
	/// shows the landing direction in screen terms, and the two-second jump runs. Then the timer
	/// restarts and the obstruction state clears; the next Update branch clears inputDisabled.
	/// </summary>
	private IEnumerator DoObstructionFeedback ()
		{
				if (obstructionFeedback) {
						yield break;
				}
				obstructionFeedback = true;
				manager.StopTimer();
		if (currentObstruction != null) {
			switch (currentObstruction.obstructionType) {
				case AdaptabilityObstructionType.Sprinkler:
					inputDisabled = true;
					manager.adaptabilityHUD.ShowArrow(TranslateCardinalToDevice(currentObstruction.endPoint.direction));
					yield return StartCoroutine(DoJumpTo(currentObstruction.endPoint, 2f));
					break;
			}
		}
				manager.StartTimer();
				obstructionFeedback = false;
				obstruction = false;
		}

	/// <summary>
	/// Converts a maze direction to a screen direction by subtracting the enum value of deviceUp's
	/// offset with wraparound over 0 to 3: East subtracts 1, South 2 and West 3. For example, with
	/// East up, value 0 becomes 0 + 3 = 3. With North up the direction is returned unchanged.
	/// </summary>
	private CardinalDirection TranslateCardinalToDevice (CardinalDirection direction)
		{
			CardinalDirection dir = direction;
			switch (deviceUp) {
				case CardinalDirection.East:
					dir = (CardinalDirection)(((int)direction - 1) >= 0 ? ((int)direction - 1) : ((int)direction + 3));
					break;
				case CardinalDirection.South:
					dir = (CardinalDirection)(((int)direction - 2) >= 0 ? ((int)direction - 2) : ((int)direction + 2));
					break;
				case CardinalDirection.West:
					dir = (CardinalDirection)(((int)direction - 3) >= 0 ? ((int)direction - 3) : ((int)direction + 1));
					break;
			}
			return dir;
		}

	private IEnumerator DoWindFeedback ()
		{
				yield return null;
		}
}
