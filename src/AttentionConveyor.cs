/*
 * Moves a row of pooled display pieces across the screen as a conveyor. Each piece that leaves one
 * edge is recycled to the opposite end with the next number from PieceNumbers and a random color
 * and rotation. Start sizes the pieces from the screen aspect ratio and builds the pool.
 * SetupConveyor must then lay out the pieces and reset the index state before StartConveyor lets
 * Update move the row. Every piece placed gets a new attribute record appended to the engine's
 * results for this ConveyorID, and query methods let the engine test horizontal pairs here and
 * vertical pairs against the other conveyor.
 */
using UnityEngine;
using System.Collections;

public class AttentionConveyor : MonoBehaviour
{
	
	//internals
	public bool isConveying = false;
	public bool isRotatingPieces = true;
	
	/// <summary>
	/// Set false in Start and true only once CreateConveyorPieces has filled DisplayPieces.
	/// </summary>
	public bool isReady = false;
	
	//Direction and Speed of Conveyor
	public Vector3 Direction = Vector3.right;
	/// <summary>
	/// Update moves by Direction * smoothDeltaTime * Speed each frame, and its branches only handle
	/// Direction exactly equal to Vector3.right or Vector3.left.
	/// </summary>
	public float Speed = 1.0f;
	
	//Rotating Behavior
	public float PieceRotationPosition = 700;
	
	//Sizing and Direction
	public float PiecePlacementOffset = 25;
	/// <summary>
	/// Replaced in Start by PieceSizeCurve; PieceSize plus PiecePlacementOffset is the spacing step
	/// used for layout, recycling thresholds and check intervals.
	/// </summary>
	public float PieceSize = 100;
	public float PieceSizeWideScreen = 150;
	public AnimationCurve PieceSizeCurve;
	/// <summary>
	/// Width over height times 100, floored; a 1920x1080 screen gives 177.
	/// </summary>
	private float screenAspectRatio;

	public int[] MatchNumbers;
	/// <summary>
	/// PieceNumbers is the number sequence handed to pieces in order; MatchNumbers only has its
	/// length read, by PossibleMatchCounter.
	/// </summary>
	public int[] PieceNumbers;
	
	/// <summary>
	/// Index in PieceNumbers of the number the next recycled piece receives; it stops at the last
	/// index, so that last number repeats.
	/// </summary>
	private int numberIndex = 0;
	
	public int selectedCount = 0;
	
	//selection is done from here
	public AttentionDisplayPiece[] SelectedPieces = new AttentionDisplayPiece[2];
	
	//Conveyor Piece Manipulation
	public int rPiece = 0;
	/// <summary>
	/// Array indices of the rightmost and leftmost pieces on screen; each recycle moves one end
	/// piece to the other end and walks these indices through DisplayPieces with wraparound.
	/// </summary>
	public int lPiece = 0;
	
	//Conveyor Piece Customization
	public int RotatingPieceMin = 1;
	public int RotatingPieceMax = 5;
	
	private float newRotation = 0;
	
	public float PieceRotationMin = 60.0f;
	public float PieceRotationMax = 360.0f;
	
	public int ColorPieceFrequency = 0;
	
	
	//These values are used to determine the position, create pieces, and destroy pieces
	public Vector3 StartPosition = new Vector3(-1000, 30, 0);
	public Vector3 StartPositionWideScreen = new Vector3(-1600, 60, 0);
	/// <summary>
	/// Evaluated at the aspect ratio in Start to give the start Y; SetupConveyor overwrites X.
	/// </summary>
	public AnimationCurve StartYPosition;
	
	private Vector3 tempPos;
	
	//Piece Logging
	private AttentionPieceAttributes tempAPA;
	
	private Transform _transform;
	
	private AttentionEngine myEngine;
	public GameObject ConveyorPiecePrefab;
	
	
	public int RotationSpeedStep = 42;
	public bool isCheckingVerticalMatches = false;
	/// <summary>
	/// Chosen on each vertical check: ConveyorID 0 pairs with engine Conveyors[1], any other ID
	/// with Conveyors[0].
	/// </summary>
	private AttentionConveyor otherConveyor;
	
	//vm checker variables
	public float nextVerticalCheckPos;
	
	/// <summary>
	/// Pool of pieces parented to this transform, so they move with it; OrderID equals the array
	/// index.
	/// </summary>
	public AttentionDisplayPiece[] DisplayPieces;
	
	public bool missedMatch = false;
	
	/// <summary>
	/// Indexes the engine's ConveyorResults and selects the partner conveyor.
	/// </summary>
	public int ConveyorID = 0;

	/// <summary>
	/// Counts missed vertical matches found by doVerticalCheck; cleared by StartConveyor.
	/// </summary>
	private int debugVMCounter = 0;
	
	//SMOOTH SPEED
	bool speedUp = false;
	
	//Init
	void Awake()
	{
		_transform = transform;
	}
	
	void Start()
	{

		isReady = false;

		//Setup Screen Coordinates
		
		screenAspectRatio = Mathf.Floor((float)Screen.width / (float)Screen.height * 100);
		
		// The Y start value comes from the curve at the aspect ratio.
		float newYVal = StartYPosition.Evaluate(screenAspectRatio);
		
		StartPosition = new Vector3(StartPosition.x, newYVal, StartPosition.z);
		
		PieceSize = PieceSizeCurve.Evaluate(screenAspectRatio);

		if ( _transform.parent != null )
		{
			myEngine = _transform.parent.gameObject.GetComponent<AttentionEngine>();
		}
		
		//Hide Conveyor
		_transform.position = myEngine.HiddenLocation;
		
		isCheckingVerticalMatches = false;
		
		// Must run after PieceSize is set, because the piece count and scale both depend on it.
		CreateConveyorPieces();
	}
	
	void Update () 
	{

		// Pausing the engine freezes the conveyor without clearing isConveying.
		if ( isConveying && ! myEngine.isPaused )
		{
			_transform.Translate( Direction * Time.smoothDeltaTime * Speed );		
			
			if ( isRotatingPieces )
			{
			
				if ( Direction == Vector3.right )
				{
					// Once the conveyor itself passes the threshold, the rightmost piece jumps to
					// one spacing left of the leftmost, and the threshold moves on by one spacing;
					// with PieceSize 100 and offset 25 a piece recycles every 125 units travelled.
					if ( _transform.position.x >= PieceRotationPosition )
					{
						//Swap Pieces
						tempPos = DisplayPieces[rPiece].pieceTransform.position;
						tempPos.x = DisplayPieces[lPiece].pieceTransform.position.x - DisplayPieces[rPiece].pieceTransform.localScale.x - PiecePlacementOffset;
						
						DisplayPieces[rPiece].pieceTransform.position = tempPos;
						
						// A new attribute record per trip means each pass of a reused piece is
						// logged as its own entry in the game result.
						tempAPA = new AttentionPieceAttributes();
						DisplayPieces[rPiece].Attrib = tempAPA;
						DisplayPieces[rPiece].Reset();
						myEngine.CurrentGameResult.ConveyorResults[ConveyorID].ConveyedPieces.Add( DisplayPieces[rPiece].Attrib );
						
						//Set Piece Color, rotation, and number
						
						if ( myEngine.CurrentGameResult.GamePieceRandomColorMin == 1 && myEngine.CurrentGameResult.GamePieceRandomColorMax == 1 )
						{
							DisplayPieces[rPiece].SetColor( Random.Range(1, 5) );
						}
						else if ( Random.Range( myEngine.CurrentGameResult.GamePieceRandomColorMin, myEngine.CurrentGameResult.GamePieceRandomColorMax + 1 ) == 1 )
						{
							DisplayPieces[rPiece].SetColor( Random.Range(2, 5) );
						}
						else
						{
							DisplayPieces[rPiece].SetColor( 1 );
						}
						
						// Same inclusive roll; on a 1 the piece spins by the engine's angle with a
						// random sign, otherwise any spin left from its last trip is stopped.
						if ( Random.Range( myEngine.CurrentGameResult.GamePieceRandomRotationMin, myEngine.CurrentGameResult.GamePieceRandomRotationMax + 1) == 1 )
						{
							newRotation = myEngine.CurrentGameResult.GamePieceRotationAngle;
							
							if ( Random.Range(0, 2) == 0 )
							{
								newRotation = -newRotation;
							}
							
							DisplayPieces[rPiece].StartRotation(newRotation);
						}
						else
						{
							DisplayPieces[rPiece].StopRotating();
						}

						DisplayPieces[rPiece].SetNumber(PieceNumbers[numberIndex]);
						// NumberID ties the piece to its position in PieceNumbers, which the match
						// queries below rely on.
						DisplayPieces[rPiece].NumberID = numberIndex;
						
						// This reads the number after numberIndex, when PieceNumbers holds one.
						if ( numberIndex < (PieceNumbers.Length - 1) && PieceNumbers[numberIndex] == PieceNumbers[numberIndex + 1] )
						{
							DisplayPieces[rPiece].Attrib.HasHorizontalMatch = true;
						}
						
						if ( numberIndex < (PieceNumbers.Length - 1) )
						{
							numberIndex++;
						}
						
						lPiece = rPiece;
						// Moves the trigger one spacing further right so the next recycle happens
						// one piece later.
						PieceRotationPosition += PieceSize + PiecePlacementOffset;
						
						if ( rPiece == 0 )
						{
							rPiece = DisplayPieces.Length - 1;
						}
						else
						{
							rPiece--;
						}
						
					}
				}
				else if ( Direction == Vector3.left )
				{
					// Mirror of the rightward case: the leftmost piece jumps to one spacing right
					// of the rightmost and the threshold moves left.
					if ( _transform.position.x <= PieceRotationPosition )
					{
						//Swap Pieces
						tempPos = DisplayPieces[lPiece].pieceTransform.position;
						tempPos.x = DisplayPieces[rPiece].pieceTransform.position.x + DisplayPieces[lPiece].pieceTransform.localScale.x + PiecePlacementOffset;
						
						DisplayPieces[lPiece].pieceTransform.position = tempPos;
						
						
						tempAPA = new AttentionPieceAttributes();
						DisplayPieces[lPiece].Attrib = tempAPA;
						DisplayPieces[lPiece].Reset();
						myEngine.CurrentGameResult.ConveyorResults[ConveyorID].ConveyedPieces.Add( DisplayPieces[lPiece].Attrib );
						
						//Set Piece Color, rotation, and number
						
						if ( myEngine.CurrentGameResult.GamePieceRandomColorMin == 1 && myEngine.CurrentGameResult.GamePieceRandomColorMax == 1 )
						{
							DisplayPieces[lPiece].SetColor( Random.Range(1, 5) );
						}
						else if ( Random.Range( myEngine.CurrentGameResult.GamePieceRandomColorMin, myEngine.CurrentGameResult.GamePieceRandomColorMax + 1 ) == 1 )
						{
							DisplayPieces[lPiece].SetColor( Random.Range(2, 5) );
						}
						else
						{
							DisplayPieces[lPiece].SetColor( 1 );
						}
						
						if ( Random.Range( myEngine.CurrentGameResult.GamePieceRandomRotationMin, myEngine.CurrentGameResult.GamePieceRandomRotationMax + 1) == 1 )
						{
							newRotation = myEngine.CurrentGameResult.GamePieceRotationAngle;
							
							if ( Random.Range(0, 2) == 0 )
							{
								newRotation = -newRotation;
							}
							
							DisplayPieces[lPiece].StartRotation(newRotation);
						}
						else
						{
							DisplayPieces[lPiece].StopRotating();
						}

						DisplayPieces[lPiece].SetNumber(PieceNumbers[numberIndex]);
						DisplayPieces[lPiece].NumberID = numberIndex;
						
						if ( numberIndex < (PieceNumbers.Length - 1) && PieceNumbers[numberIndex] == PieceNumbers[numberIndex + 1] )
						{
							DisplayPieces[lPiece].Attrib.HasHorizontalMatch = true;
						}
						
						if ( numberIndex < (PieceNumbers.Length - 1)  )
						{
							numberIndex++;
						}
						
						rPiece = lPiece;
						PieceRotationPosition -= PieceSize + PiecePlacementOffset;
						
						if ( lPiece == DisplayPieces.Length - 1 )
						{
							lPiece = 0;
						}
						else
						{
							lPiece++;
						}
					}
				}
				
				
			}
			else if(!isRotatingPieces)
			{
				//Pieces do not rotate so the engine has to know when to stop the conveyor
				float maxPieceXPos = myEngine.worldEdgeRightTop.position.x + PieceSize + PiecePlacementOffset;
				// Recycling is off, so the conveyor ends once its trailing piece is a full spacing
				// past the far world edge.
				float minPieceXPos = myEngine.worldEdgeLeftBottom.position.x - PieceSize - PiecePlacementOffset;
				if ( Direction == Vector3.right )
				{
					// Moving right, the trailing piece is lPiece; moving left it is rPiece.
					if(DisplayPieces[lPiece].pieceTransform.position.x >= maxPieceXPos)
					{
						ConveyorFinished();
					}
				}
				else if ( Direction == Vector3.left )
				{
					if(DisplayPieces[rPiece].pieceTransform.position.x <= minPieceXPos)
					{
						ConveyorFinished();
					}
				}
			}

			//LOOK FOR VERTICAL MATCHES
			
			if(isCheckingVerticalMatches)
			{
				// Checks are throttled to every half spacing of travel (62.5 units for 100 plus
				// 25), and only once the conveyor's x is past 0.
				if(_transform.position.x > nextVerticalCheckPos)
				{
					if ( _transform.position.x > 0 )
					{
						doVerticalCheck();
						
						nextVerticalCheckPos += (PieceSize + PiecePlacementOffset) / 2;
					}
				}
			}
			
		}
	}
	
	/// <summary>
	/// For each on-screen, matchable piece here without a horizontal match, finds on-screen
	/// same-number pieces on the other conveyor lying to its left by more than
	/// VerticalMatchDistance and counts each as a missed vertical match.
	/// </summary>
	void doVerticalCheck()
	{
		otherConveyor = (ConveyorID == 0) ? myEngine.Conveyors[1] : myEngine.Conveyors[0];
		
		foreach(AttentionDisplayPiece p in DisplayPieces)
		{
			if(p.CanBeMatched && !p.Attrib.HasHorizontalMatch)
			{
				if(p.pieceTransform.position.x > myEngine.worldEdgeLeftBottom.position.x)
				{
					if(p.pieceTransform.position.x < myEngine.worldEdgeRightTop.position.x)
					{
						foreach(AttentionDisplayPiece p2 in otherConveyor.DisplayPieces)
						{
							if(p2.CanBeMatched && !p2.Attrib.HasHorizontalMatch)
							{
								if(p2.Attrib.PieceNumber == p.Attrib.PieceNumber)
								{
									if(p2.pieceTransform.position.x > myEngine.worldEdgeLeftBottom.position.x)
									{
										if(p2.pieceTransform.position.x < myEngine.worldEdgeRightTop.position.x)
										{
											if(p2.pieceTransform.position.x < p.pieceTransform.position.x)
											{
												if(Mathf.Abs(p2.pieceTransform.position.x - p.pieceTransform.position.x) > myEngine.VerticalMatchDistance)
												{
													//piece missed vertical match
													if(p.LastVerticalMatchCheckIndex < p2.NumberID )
													{
														p.LastVerticalMatchCheckIndex = p2.NumberID;
														p.Attrib.PossibleVerticalMatchesMissed += 1;
														debugVMCounter++;
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the engine's rotation angle from round 4 on, and 0 before.
	/// </summary>
	float NewPieceRotation(int roundNum)
	{
		float retVal = 0.0f;
		if ( roundNum > 3 )
		{
			retVal = myEngine.CurrentGameResult.GamePieceRotationAngle;
		}
		return retVal;
	}
	
	public void CreateConveyorPieces()
	{
		int numPieces = 0;
		
		// Two more pieces than fill the width; worldWidth 1000 with spacing 125 gives 8 + 2 = 10.
		numPieces = Mathf.CeilToInt(myEngine.worldWidth / (PieceSize + PiecePlacementOffset) ) + 2;
		
		DisplayPieces = new AttentionDisplayPiece[numPieces];
		
		for(int i = 0; i < DisplayPieces.Length; i++)
		{
			GameObject temp = Instantiate(ConveyorPiecePrefab, transform.position, transform.rotation) as GameObject;
			temp.name = "ConveyorPiece";
			temp.transform.localScale = new Vector3(PieceSize, PieceSize, 1);
			temp.transform.parent = transform;
			
			DisplayPieces[i] = temp.GetComponent<AttentionDisplayPiece>();
			DisplayPieces[i].PieceID = i;
			DisplayPieces[i].pieceConveyor = this;
		}

		//Pieces are created
		isReady = true;
	}
	
	/// <summary>
	/// Lays pieces out from right to left, one spacing apart, so array index Length-1 is rightmost;
	/// in both directions the piece leading into view receives PieceNumbers[0].
	/// </summary>
	public void SetupConveyor(Vector3 newDirection, int newSpeed)
	{
		
		lPiece = 0;
		rPiece = DisplayPieces.Length - 1;
		
		Speed = newSpeed;
		Direction = newDirection;
		
		// Sized to PieceNumbers only so that PossibleMatchCounter's length check passes.
		MatchNumbers = new int[PieceNumbers.Length];
		
		numberIndex = 0;
		
		int currNumIndex = 0;
		
		selectedCount = 0;
	
		PieceRotationPosition = myEngine.worldEdgeRightTop.position.x;

		//Position the Conveyor
		
		Vector3 newPos = StartPosition;

		
		if ( Direction == Vector3.left )
		{
			// Moving left, the row starts past the right edge by its whole length and numbers run
			// down with the array index, so piece 0 is leftmost with the first number.
			newPos.x = myEngine.worldEdgeRightTop.position.x + ((PieceSize + PiecePlacementOffset) * DisplayPieces.Length);
			currNumIndex = DisplayPieces.Length - 1;
		}
		else
		{
			newPos.x = myEngine.worldEdgeLeftBottom.position.x - PieceSize - PiecePlacementOffset;
			PieceRotationPosition += PieceSize + PiecePlacementOffset;
		}
		
		transform.position = newPos;
		
		//Reset the Pieces and Position them on screen
		for(int i = DisplayPieces.Length - 1; i >= 0; i--)
		{			
			DisplayPieces[i].pieceTransform.position = newPos;
			
			tempAPA = new AttentionPieceAttributes();
			DisplayPieces[i].Attrib = tempAPA;
			DisplayPieces[i].Reset();
			
			// Every placed piece is logged, so the results list grows by Length at setup plus one
			// per recycle.
			myEngine.CurrentGameResult.ConveyorResults[ConveyorID].ConveyedPieces.Add( DisplayPieces[i].Attrib );
			DisplayPieces[i].ConveyorID = ConveyorID;
			DisplayPieces[i].OrderID = i;
			DisplayPieces[i].SetNumber(PieceNumbers[currNumIndex]);
			DisplayPieces[i].NumberID = currNumIndex;
			DisplayPieces[i].LastVerticalMatchCheckIndex = 0;

			//Set Piece Color
						
			if ( myEngine.CurrentGameResult.GamePieceRandomColorMin == 1 && myEngine.CurrentGameResult.GamePieceRandomColorMax == 1 )
			{
				DisplayPieces[i].SetColor( Random.Range(1, 5) );
			}
			else if ( Random.Range( myEngine.CurrentGameResult.GamePieceRandomColorMin, myEngine.CurrentGameResult.GamePieceRandomColorMax + 1 ) == 1 )
			{
				DisplayPieces[i].SetColor( Random.Range(2, 5) );
			}
			else
			{
				DisplayPieces[i].SetColor( 1 );
			}
			
			
			if ( Random.Range( myEngine.CurrentGameResult.GamePieceRandomRotationMin, myEngine.CurrentGameResult.GamePieceRandomRotationMax + 1) == 1 )
			{
				newRotation = myEngine.CurrentGameResult.GamePieceRotationAngle;
				
				if ( Random.Range(0, 2) == 0 )
				{
					newRotation = -newRotation;
				}
				
				DisplayPieces[i].StartRotation(newRotation);
				
			}
			
			// Flags a piece whose number equals the next one in the sequence as half of a
			// horizontal pair.
			if ( PieceNumbers[currNumIndex] == PieceNumbers[currNumIndex + 1] )
			{
				DisplayPieces[i].Attrib.HasHorizontalMatch = true;
			}
			
			if ( Direction == Vector3.left )
			{
				currNumIndex--;
			}
			else
			{
				currNumIndex++;
			}
			
			// Ends at Length, so the first recycled piece continues the sequence right after the
			// laid-out numbers.
			numberIndex++;
			
			newPos.x -= PieceSize + PiecePlacementOffset;
			
		}
	}
	
	public void StartConveyor()
	{
		debugVMCounter = 0;
		// Re-enables recycling in case DoFinishConveyor turned it off on a previous run.
		isRotatingPieces = true;
		isConveying = true;
	}
	
	public void StopConveyor()
	{
		isConveying = false;
		
		for( int i = DisplayPieces.Length - 1; i >= 0; i-- )
		{
			DisplayPieces[i].StopRotating();
		}
	}
	
	public void DoFinishConveyor()
	{
		// Update then stops recycling and calls ConveyorFinished once the trailing piece leaves
		// the screen.
		isRotatingPieces = false;
	}
	
	void ConveyorFinished()
	{
		StopConveyor();
		// Clearing speedUp ends any running SpeedUp coroutine on its next frame.
		SetSpeedUp(false);
		myEngine.ConveyorFinished( ConveyorID );
	}
	
	public void SetSpeedUp(bool newSpeedUp)
	{
		speedUp = newSpeedUp;
	}
	
	/// <summary>
	/// Coroutine that adds 2 to Speed every frame until SetSpeedUp(false); it has to be started
	/// with StartCoroutine, and it does not restore Speed.
	/// </summary>
	public IEnumerator SpeedUp()
	{
		while(speedUp)
		{
			Speed += 2f;
			yield return null;
		}
	}
	
	public void HideConveyor()
	{
		StopConveyor();
	}
	
	private bool CheckMatch(AttentionDisplayPiece one, AttentionDisplayPiece two)
	{
		// Compares the sequence numbers at each piece's NumberID, not the numbers held in their
		// attribute records.
		if(one.CanBeMatched && two.CanBeMatched && PieceNumbers[one.NumberID] == PieceNumbers[two.NumberID])
		{
			return true;
		}
		return false;
	}
	
	public bool IsMatchedPair(AttentionDisplayPiece[] pieces)
	{
		int orderDifference = Mathf.Abs(pieces[0].OrderID - pieces[1].OrderID);
		//first check is that the 2 pieces are adjacent
		if(orderDifference == 1 || orderDifference == DisplayPieces.Length - 1)
		{
			return CheckMatch(pieces[0], pieces[1]);
		}
		return false;
	}
	
	public bool CheckMatchByID(AttentionDisplayPiece piece, int id)
	{
		//if the other conveyor has the piece with the correct number
		if(DisplayPieces[id].CanBeMatched && DisplayPieces[id].Attrib.PieceNumber == piece.Attrib.PieceNumber)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Follows the same wraparound walk as recycling: moving right, index 0 is followed by
	/// Length-1; any other direction returns 0.
	/// </summary>
	public int GetNextDisplayPieceIndex(int id)
	{
		int returnVal = 0;
		if(Direction == Vector3.right)
		{
			if(id == 0)
			{
				returnVal = DisplayPieces.Length - 1;
			}
			else
			{
				returnVal = id - 1;
			}
		}
		else if(Direction == Vector3.left)
		{
			if(id == DisplayPieces.Length - 1)
			{
				returnVal = 0;
			}
			else
			{
				returnVal = id + 1;
			}
		}
		return returnVal;
	}
	
	public bool CheckForMatchingPiece(AttentionDisplayPiece piece)
	{
		// The next number is only considered once it has been placed on a piece, that is when
		// NumberID is below numberIndex-1.
		if(piece.NumberID < numberIndex - 1 && PieceNumbers[piece.NumberID] == PieceNumbers[piece.NumberID + 1])
		{
			return true;
		}
		else if(piece.NumberID > 0 && PieceNumbers[piece.NumberID] == PieceNumbers[piece.NumberID - 1])
		{
			return true;
		}
		return false;
	}
	
	public AttentionDisplayPiece GetMatchingPiece(AttentionDisplayPiece piece)
	{
		int lookAtID = -1;
		
		// Prefers the next number over the previous one, then scans the pool for the piece
		// carrying it; returns null if that piece has already been recycled to a new number.
		if(piece.NumberID < numberIndex - 1 && PieceNumbers[piece.NumberID] == PieceNumbers[piece.NumberID + 1])
		{
			lookAtID = piece.NumberID + 1;
		}
		else if(piece.NumberID > 0 && PieceNumbers[piece.NumberID] == PieceNumbers[piece.NumberID - 1])
		{
			lookAtID = piece.NumberID - 1;
		}

		if(lookAtID >= 0)
		{
			for(int i = 0; i < DisplayPieces.Length; i++)
			{
				if(DisplayPieces[i].NumberID == lookAtID)
				{
					return DisplayPieces[i];
				}
			}
		}
		
		return null;
	}
	
	public bool CheckAdjoining(GameObject pieceOne, GameObject pieceTwo)
	{
		return CheckAdjoining(pieceOne.GetComponent<AttentionDisplayPiece>(), pieceTwo.GetComponent<AttentionDisplayPiece>());
	}
	
	public bool CheckAdjoining(AttentionDisplayPiece pieceOne, AttentionDisplayPiece pieceTwo)
	{
		int orderDifference = Mathf.Abs(pieceOne.OrderID - pieceTwo.OrderID);
		//first check is that the 2 pieces are adjacent
		if(orderDifference == 1 || orderDifference == DisplayPieces.Length - 1)
		{
			return true;
		}
		return false;
	}
	
	//this will be expensive.  Parse the entire conveyor to find the match piece ID
	public int GetVerticalMatchID(AttentionDisplayPiece piece)
	{
		int returnID = -1;
		for(int i = 0; i < DisplayPieces.Length; i++)
		{
			//if this display piece is a match...
			if(DisplayPieces[i].CanBeMatched && DisplayPieces[i].Attrib.PieceNumber == piece.Attrib.PieceNumber)
			{	
				//if this display piece is within the bounds of the screen and its partner...
				if(DisplayPieces[i].pieceTransform.position.x > 0)
				{
					if(DisplayPieces[i].pieceTransform.position.x < myEngine.worldEdgeRightTop.position.x)
					{
						//... is within the bounds
						if(Mathf.Abs(DisplayPieces[i].pieceTransform.position.x - piece.pieceTransform.position.x) < myEngine.VerticalMatchDistance)
						{
							returnID = i;
							break;
						}
					}
				}
			}
		}
		return returnID;
	}
	
	public AttentionDisplayPiece GetVerticalMatchPiece(int id)
	{
		return DisplayPieces[id];
	}
	
	public float PossibleMatchCounter()
	{
		// Counts pairs only among numbers already placed on pieces, up to numberIndex-1.
		return PossibleMatchCounter(PieceNumbers, MatchNumbers, numberIndex - 1);
	}
	
	/// <summary>
	/// Counts adjacent equal entries before endIndex and skips the second of each pair so runs
	/// don't overlap; [3,3,3,5] with endIndex 3 gives 1, and an endIndex past either array returns
	/// 0.
	/// </summary>
	public float PossibleMatchCounter(int[] startArray, int[] endArray, int endIndex)
	{
		float returnVal = 0;
		if(endIndex < startArray.Length && endIndex < endArray.Length)
		{
			for(int i = 0; i < endIndex; i++)
			{
				if(startArray[i] == startArray[i + 1])
				{
					returnVal++;
					i++;
				}
			}
		}
		return returnVal;
	}
}
