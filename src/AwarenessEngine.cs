/*
 * Runs one round of a flag memory game. SetupAwarenessMode fills the shared GameStateData with
 * random challenge flags and false flags, one per equal-width zone of the playable area.
 * StartAwarenessMode shows them with their distractions, then a coroutine switches to answering.
 * While answering, Update turns mouse press, drag and release raycasts into HandleInput calls that
 * place a new answer flag, drag a placed one or open the edit UI, and FinishedFlagEdit writes the
 * chosen values back. Submit sorts the answers by color for the manager, and ScoringFeedback later
 * shows both sets side by side with score popups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using P31RestKit;
using GameData;

public class AwarenessEngine : MonoBehaviour
{
  /// <summary>
  /// Depth values used as z coordinates; index 1 gives the z of the brain target, and that plus 0.6
  /// gives the z of the score popups.
  /// </summary>
  public static float[] ZLayers = new float[10] { 1950f, 2002f, 2005f, 2010f, 2010.5f, 2011f, 2012f, 2017.5f, 2018f, 2020f };
  public const int FLAG_WHEEL_HIGHTLIGHT_NONE = 0, FLAG_WHEEL_HIGHTLIGHT_ALL = 1, FLAG_WHEEL_HIGHTLIGHT_WIND = 2, FLAG_WHEEL_HIGHTLIGHT_SIZE = 3, FLAG_WHEEL_HIGHTLIGHT_COLOR = 4;
  public const int FLAG_WHEEL_SECTION_NONE = 0, FLAG_WHEEL_SECTION_PLACE = 1, FLAG_WHEEL_SECTION_WIND = 2, FLAG_WHEEL_SECTION_SIZE = 3, FLAG_WHEEL_SECTION_HEIGHT = 5;

  private GameStateData workingData;
  public FlagEditUI flagEditUI;
	private DistracTRON elDistracTRON;
	private AwarenessGameManager manager;
    
	private int NumberOfFlagScores;

  /// <summary>
  /// Score popup objects, indexed like the answer flags, that DoAFlagScoreLerp fades in and then
  /// moves.
  /// </summary>
  public GameObject[] FlagScores = new GameObject[4];
  /// <summary>
  /// Point the score popups travel toward; they start fading within 150 units below it and 200
  /// units to either side of it.
  /// </summary>
  private Vector3 ObroVioBrainLocation = new Vector3(835.0f, 565.0f, ZLayers[1]);

  public int ScreenWidth = 1024;
  public int ScreenHeight = 768;

	/// <summary>
	/// RandomizeColors shuffles these four values at each setup, and challenge flag i takes
	/// randomColors[i], so up to four challenge flags always get distinct colors.
	/// </summary>
	private int[] randomColors = new int[]{1, 2, 3, 4};		//this gets randomized so not the same all time...

	public bool CanSubmitAnswer;
	/// <summary>
	/// Stays false while the edit UI is open, because editing sets AEState to EditingFlag even
	/// after CanSubmitAnswer is set.
	/// </summary>
	public bool ShowSubmitAnswerButton {
		get {
			if (CanSubmitAnswer && AEState == AwarenessModeState.Answering) return true;
			return false;
			}
		}
	
	/// <summary>
	/// Number of answer flags placed so far; a new flag takes the next AnswerFlags index, and
	/// reaching AnswerFlags.Length enables submitting.
	/// </summary>
	public int usedAnswerFlags = 0;
	/// <summary>
	/// Index into both AnswerFlags and AvailableDisplayFlags of the flag being dragged or edited;
	/// -1 means none.
	/// </summary>
	private int editFlagID = -1;
	/// <summary>
	/// Holds the flag under edit; FinishedFlagEdit sets its fields and UpdateEditedFlag copies each
	/// one back into AnswerFlags[editFlagID].
	/// </summary>
	public FlagInfo EditFlagInfo;
	public DisplayFlag EditExampleDisplayFlag;

	/// <summary>
	/// These three are set false for a newly placed flag and true when a placed flag, which already
	/// has all three values, is reopened.
	/// </summary>
	public bool EditFlagSizeSet;
	public bool EditFlagSpeedSet;
	public bool EditFlagColorSet;
	
	private float zoneWidth;
	
	public Transform playableAreaLeftTransform;
  public Transform playableAreaRightTransform;
	private float playableAreaLeft;
	private float playableAreaRight;
	private float playableAreaTop;
	private float playableAreaBottom;
	public Vector2[] FlagSizes;					// number of pixels for the flags for Small Medium Large ... these are set in the editor btw
	private Vector3 mPos = new Vector3(0, 0, 0);
	/// <summary>
	/// Seconds since the last placement hint; setup starts it at 2, so the first hint comes after 8
	/// seconds and later ones every 10.
	/// </summary>
	private float pflagTimer = 2f;
	/// <summary>
	/// Pool of display flag objects. During the challenge the first NumberOfFlags slots show real
	/// flags and the next ones show false flags. While answering, slot i stands for AnswerFlags[i].
	/// In the comparison, challenge flags come first and answers follow.
	/// </summary>
	public GameObject[] AvailableDisplayFlags;
	public AwarenessModeState AEState;
	public bool isFlagBeingEdited;
	/// <summary>
	/// Becomes true on the first drag event whose position differs from the press, and is cleared
	/// on release or when an edit finishes.
	/// </summary>
	public bool MovingFlag;
	[SerializeField]
	private Camera orthoCamera;
	/// <summary>
	/// Set on each press this component sees; drag and release events are ignored unless the press
	/// started here.
	/// </summary>
	private bool isMyInput;
	public bool isGopherAlready = false;			//Checks if a Gopher Object is already assigned as a flag distractor


  /// <summary>
  /// Falls back to this object's own transform when the HUD screen is not present, and the two
  /// properties below do the same with the submit screen.
  /// </summary>
  public  Transform playableAreaTopTransform
  {
    get
    {
      if (ScreenGameHUD.instance != null)
      {
        return ScreenGameHUD.instance.playableAreaTopTransform;
      }
      else
      {
        return this.transform;
      }
    }
  }
  public  Transform playableAreaBottomTransform
  {
    get
    {
      if (ScreenAwarenessSubmit.instance != null)
      {
        return ScreenAwarenessSubmit.instance.playableAreaBottomTransform;
      }
      else
      {
        return this.transform;
      }
    }
  }
  public  Transform playableAreaMiddleTransform
  {
    get
    {
      if (ScreenAwarenessSubmit.instance != null)
      {
        return ScreenAwarenessSubmit.instance.playableAreaMiddleTransform;
      }
      else
      {
        return this.transform;
      }
    }
  }

	// Use this for initialization
	void Start()
  {
		elDistracTRON = GameObject.FindObjectOfType<DistracTRON>();
		manager = GameObject.FindObjectOfType<AwarenessGameManager>();
		// Integer division centers the object on the reference screen, for example 1024/2 = 512
		// and 768/2 = 384, at depth 2000.
		transform.position = new Vector3(ScreenWidth / 2, ScreenHeight / 2, 2000);
    // A depth of 90 makes this camera render after any camera with a lower depth.
    orthoCamera.depth = 90;
	}

	// Update is called once per frame
	void Update()
  {

    // Nothing accumulates and no input is read while the game is paused or the engine is Inactive.
    if( !manager.GamePaused && AEState!=AwarenessModeState.Inactive )
    {
    
      if( AEState!=AwarenessModeState.PreStart )
      {
        // Counts during the challenge display as well as during answering, since every state past
        // PreStart adds time.
        workingData.TimeToSubmit += Time.deltaTime;
      }

      if( AEState == AwarenessModeState.Answering || AEState == AwarenessModeState.EditingFlag)
      {
      	pflagTimer = pflagTimer + Time.deltaTime;
      	// The hint repeats every 10 seconds while flags remain unplaced and the edit UI is closed;
      	// it counts against ChallengeFlags.Length.
      	if(usedAnswerFlags < workingData.ChallengeFlags.Length && pflagTimer >= 10 && !isFlagBeingEdited  ){
      		manager.PlaceFlagsAnim();
      		pflagTimer = 0;
      		}
      	
      }


      if( InputEx.GetMouseButtonDown( 0 ) || InputEx.GetMouseButton( 0 ) || InputEx.GetMouseButtonUp( 0 ) )
      {
        Vector3 worldPoint;

        RaycastHit hit;
        // GetPoint(1f) takes the point one unit along this ray, so x and y are the pointer's world
        // position under the orthographic camera.
        Ray ray = orthoCamera.ScreenPointToRay(InputEx.mousePosition);


        if(InputEx.GetMouseButtonUp(0))
        {
          // A release is handled only when the matching press was seen here, which stops a drag
          // begun elsewhere from placing a flag.
          if(isMyInput)
          {
            isMyInput=false;
            if( Physics.Raycast(ray, out hit))
            {
              // Hits on GUI buttons are passed as a null target only to end a drag, so a button
              // under the pointer is never taken for a flag or for a tap on empty space.
              if(hit.transform.tag != ThinQUISettings.GUIButtonTagName)
              {
                worldPoint=ray.GetPoint(1f);
                HandleInput(worldPoint, hit.transform.gameObject, DraggableItem.StatusType.Released);
              }
              else if(MovingFlag)
              {
                worldPoint=ray.GetPoint(1f);
                HandleInput(worldPoint, null, DraggableItem.StatusType.Released);
              }
            }
            else
            {
              // A release over nothing passes a null target, which HandleInput treats as a tap on
              // empty space for placing a new flag.
              worldPoint=ray.GetPoint(1f);
              HandleInput(worldPoint, null, DraggableItem.StatusType.Released);
            }
          }
        }
        else if(InputEx.GetMouseButtonDown(0))
        {
          // Marked before the raycast, so a press on a GUI button or on empty space still enables
          // the later drag and release handling, even though it sends no Pressed event itself.
          isMyInput=true;

          if( Physics.Raycast(ray, out hit))
          {
            {
              if(hit.transform.tag != ThinQUISettings.GUIButtonTagName)
              {
                worldPoint=ray.GetPoint(1f);
                HandleInput(worldPoint, hit.transform.gameObject, DraggableItem.StatusType.Pressed);
              }
             }
          }
        }
        else if(InputEx.GetMouseButton(0))
        {
          if(isMyInput)
          {
            if( Physics.Raycast(ray, out hit))
            {
              if(hit.transform.tag != ThinQUISettings.GUIButtonTagName)
              {
                worldPoint = ray.GetPoint(1f);
                HandleInput(worldPoint, hit.transform.gameObject, DraggableItem.StatusType.Being_Dragged);
              }
            }
            else
            {
              worldPoint = ray.GetPoint(1f);
              HandleInput(worldPoint, null, DraggableItem.StatusType.Being_Dragged);
            }
          }
        }
      }

    }
	}

	/// <summary>
	/// Routes input by event type and current state. A press picks a flag, a drag moves it, and a
	/// release either ends the move, opens the edit UI or places a new flag. All indices go through
	/// editFlagID.
	/// </summary>
	private void HandleInput(Vector3 position, GameObject targetObject, DraggableItem.StatusType state)
  {
		if(manager.GamePaused||AEState == AwarenessModeState.Inactive){ return; }

    switch(state)
    {
    case DraggableItem.StatusType.Pressed:
      {
				// A press only records the start point and the pressed flag while answering;
				// matching is by object name, and a later match in the pool wins.
				if(AEState==AwarenessModeState.Answering)
        {
				  MovingFlag=false;
				  mPos=position;

          if(targetObject!=null)
          {
            for(int i=0; i <AvailableDisplayFlags.Length;i++)
            {
              if(targetObject.name== AvailableDisplayFlags[i].transform.name)
              {
                editFlagID = i;
              }
            }
          }
				}
        break;
      }
    case DraggableItem.StatusType.Being_Dragged:
      // Dragging needs a press that found a flag; with editFlagID at -1 drags do nothing.
      if( AEState == AwarenessModeState.Answering && editFlagID >= 0 )
      {
        if( MovingFlag )
        {
          if(editFlagID < workingData.AnswerFlags.Length)
          {

          // The dragged flag is clamped inside the full playable area using the stored size of
          // that answer, and it keeps its own depth.
          Vector3 fixedPosition = adjustedFlagLocation( position, ( ( FlagInfo )workingData.AnswerFlags[editFlagID] ).FlagSize, true );
          fixedPosition.z = AvailableDisplayFlags[editFlagID].transform.position.z;
          AvailableDisplayFlags[editFlagID].transform.position = fixedPosition;
		  
          }
        }
        else
        {
          // Any difference from the press point, however small, starts the move; the flag itself
          // first moves on the following drag event.
          if(mPos.x != position.x || mPos.y != position.y)
          {
            MovingFlag=true;
          }
        }
      }
      break;
    case DraggableItem.StatusType.Released:
      // While the edit UI is open, releases only reach objects tagged as edit buttons, so the
      // board cannot be changed mid-edit.
      if( AEState == AwarenessModeState.EditingFlag )
      {
        if( targetObject!=null && targetObject.tag == ThinQUISettings.AwarenessFlagEditTagName )
        {
          flagEditUI.HandleGUIButtonPress( targetObject );
        }
      }
      else if(MovingFlag)
      {
        MovingFlag=false;
        // Only the stored location is written here; the display object was already moved by the
        // drag events.
        if(editFlagID >=0 && editFlagID < workingData.AnswerFlags.Length){
        Vector3 fixedPosition = adjustedFlagLocation( position, ( ( FlagInfo )workingData.AnswerFlags[editFlagID] ).FlagSize, true );
        workingData.AnswerFlags[editFlagID].FlagLocation = new Vector2(fixedPosition.x, fixedPosition.y);
		}
        editFlagID =-1;
      }
      else if( AEState == AwarenessModeState.Answering )
      {
        // Tapping a placed flag reopens the editor with its existing values; this needs at least
        // one flag already placed.
        if(targetObject != null)
        {
          for(int i=0; i <AvailableDisplayFlags.Length;i++)
          {
            if( usedAnswerFlags > 0 && targetObject.name==AvailableDisplayFlags[i].transform.name)
            {
              editFlagID = i;
				      EditFlagSizeSet = true;
				      EditFlagSpeedSet = true;
				      EditFlagColorSet = true;
              StartFlagEditUI();
              break;
            }
          }
        }
        else if(usedAnswerFlags < workingData.AnswerFlags.Length && position.y>=playableAreaBottom)
        {
          usedAnswerFlags++;
          editFlagID = usedAnswerFlags-1;


				  EditFlagSizeSet = false;
				  EditFlagSpeedSet = false;
				  EditFlagColorSet = false;

		  // Color and wind speed of -1 mean not chosen yet, while size 0 is kept because it is
		  // used as an index into FlagSizes for clamping.
		  workingData.AnswerFlags[editFlagID].FlagColor = -1;
		  workingData.AnswerFlags[editFlagID].FlagSize = 0;
		  workingData.AnswerFlags[editFlagID].FlagWindSpeed = -1;
		  workingData.AnswerFlags[editFlagID].FlagLocation = adjustedFlagLocation(new Vector2(position.x, position.y), workingData.AnswerFlags[editFlagID].FlagSize,true );
                StartFlagEditUI(true);
		  }
      }      
      
      break;
    }
	}

	public void Pause(bool pause)
  {
    // Turning the camera off hides everything this engine draws while paused.
    orthoCamera.enabled = !pause;
	}


	private void StartFlagEditUI() {
		StartFlagEditUI(false);
	}

	/// <summary>
	/// Hides the chosen flag and opens the edit UI on it. A reopened flag also hides the submit
	/// button and passes its stored values, while a new flag passes -1 for all three. Placing the
	/// last flag sets CanSubmitAnswer, and only setup clears it again.
	/// </summary>
	private void StartFlagEditUI(bool newFlag) {
		if(!newFlag){
			ScreenAwarenessSubmit.instance.SubmitButtonToggle(false);
		}
		DisplayFlag displayFlag = AvailableDisplayFlags[editFlagID].GetComponent<DisplayFlag>();
		displayFlag.Hide();

		EditFlagInfo = workingData.AnswerFlags[editFlagID];
		AEState = AwarenessModeState.EditingFlag;
		if (usedAnswerFlags == workingData.AnswerFlags.Length) {
      CanSubmitAnswer = true;
		}
		isFlagBeingEdited = true;

    if (newFlag)
    {
      flagEditUI.Show(-1, -1, -1);
    }
    else
    {
      flagEditUI.Show((int)EditFlagInfo.FlagColor, (int)EditFlagInfo.FlagSize, (int)EditFlagInfo.FlagWindSpeed);
    }

    if (manager.tutorialMode)  
    {
      manager.HideTutorials();
      manager.ShowTutorial(TutorialIndex.Instr_FlagEditUI);
    }
	}
	
	/// <summary>
	/// Stores the values picked in the edit UI, then returns to answering and restarts the hint
	/// timer.
	/// </summary>
	public void FinishedFlagEdit(int c, int s, int ws) {
		
		EditFlagInfo.FlagColor = c;
		
		EditFlagInfo.FlagWindSpeed = ws;
		
		EditFlagInfo.FlagSize = s;


		// Has to run while editFlagID still points at the edited flag, since it reads that index
		// and then clears it.
		UpdateEditedFlag();

		flagEditUI.Hide();
		editFlagID = -1;

		pflagTimer = 0;
		AEState = AwarenessModeState.Answering;
    // The submit button comes back only once every answer flag has been placed.
    if( CanSubmitAnswer )
    {
      ScreenAwarenessSubmit.instance.SubmitButtonToggle(true);
    }
	}
	
	private void UpdateEditedFlag() {
		workingData.AnswerFlags[editFlagID].FlagColor = EditFlagInfo.FlagColor;
		
		workingData.AnswerFlags[editFlagID].FlagWindSpeed = EditFlagInfo.FlagWindSpeed;
		
		workingData.AnswerFlags[editFlagID].FlagSize = EditFlagInfo.FlagSize;
		
		DisplayFlag displayFlag = AvailableDisplayFlags[editFlagID].GetComponent<DisplayFlag>();
		// The size index selects the pixel dimensions from FlagSizes, so it has to be a valid
		// index into that array.
		displayFlag.SetDisplayFlagInfo( workingData.AnswerFlags[editFlagID].FlagColor, FlagSizes[workingData.AnswerFlags[editFlagID].FlagSize], workingData.AnswerFlags[editFlagID].FlagWindSpeed, workingData.AnswerFlags[editFlagID].FlagLocation, false );
		displayFlag.Show();
		
		MovingFlag = false;
    editFlagID =-1;
		
		isFlagBeingEdited = false;
		
    	if (manager.tutorialMode)
        {
          manager.HideTutorials();
          manager.ShowTutorial(TutorialIndex.Instr_FlagCanChange);
        }
	}

  /// <summary>
  /// Clamps against the playable bounds stored by SetupAwarenessMode.
  /// </summary>
  private Vector2 adjustedFlagLocation(Vector2 location, int flagSize, bool fullscreen)
  {
    return adjustedFlagLocation( location, flagSize, fullscreen, new Vector4( playableAreaLeft, playableAreaRight, playableAreaTop, playableAreaBottom ) );
  }

	/// <summary>
	/// Shifts a location so the whole flag fits inside the bounds. For example, with left 0 and a
	/// flag 100 wide, x = 20 gives 20 - 50 &lt; 0, so x becomes ceil(0 + 50) = 50. When the area is
	/// narrower than the flag, the right and top checks run last and win. Without fullScreen, the
	/// top bound is replaced by the middle transform's height.
	/// </summary>
	private Vector2 adjustedFlagLocation( Vector2 location, int flagSize, bool fullScreen, Vector4 locationBounds ) {
		Vector2 shifted = location;
		float left = locationBounds.x;
		float right = locationBounds.y;
		float top = locationBounds.z;
		float bottom = locationBounds.w;

		if( !fullScreen ) {
			top = playableAreaMiddleTransform.position.y;
		}
	
		float halfHeight = FlagSizes[flagSize].y * 0.5f;
		float halfWidth = FlagSizes[flagSize].x * 0.5f;
	
		if( location.x - halfWidth < left ) {
			shifted.x = Mathf.Ceil( left + halfWidth );
		}
		if( location.y - halfHeight < bottom ) {
			shifted.y = Mathf.Ceil( bottom + halfHeight );
		}
		if( location.x + halfWidth > right ) {
			shifted.x = Mathf.Floor( right - halfWidth );
		}
		if( location.y + halfHeight > top ) {
			shifted.y = Mathf.Floor( top - halfHeight );
		}
	
		return shifted;
	}
	
	/// <summary>
	/// Same clamp for a Vector3; the z value passes through unchanged.
	/// </summary>
	private Vector3 adjustedFlagLocation(Vector3 location, int flagSize, bool fullScreen) {
		Vector2 vectorToPass = new Vector2( location.x, location.y );
		Vector2 finalLoc = adjustedFlagLocation( vectorToPass, flagSize, fullScreen );
		Vector3 fixedLocation = new Vector3( finalLoc.x, finalLoc.y, location.z );
	
		return fixedLocation;
	}
	
	/// <summary>
	/// Splits the width evenly; 1000 across 5 flags gives 200. This is float division, so zero
	/// flags yields infinity rather than an exception.
	/// </summary>
	private float calculateZoneWidth(float width, int flagNum) {
		float boxWidth = width / flagNum;
		return boxWidth;
	}
	
	/// <summary>
	/// Each position i swaps with a random index from i to the end, the upper bound being
	/// exclusive, so every ordering of the four colors is equally likely.
	/// </summary>
	private void RandomizeColors() {
		for (int i = 0; i < randomColors.Length; i++) {
			int temp = randomColors[i];
			int randIndex = Random.Range(i, randomColors.Length);
			randomColors[i] = randomColors[randIndex];
			randomColors[randIndex] = temp;
		}
	}
	
	/// <summary>
	/// The integer Random.Range excludes its maximum, so this returns a valid index into FlagSizes.
	/// </summary>
	private int GetRandomFlagSize() {
		return Random.Range(0,FlagSizes.Length);
	}
	
	/// <summary>
	/// Returns 0, 1 or 2.
	/// </summary>
	private int GetRandomFlagWindSpeed() {
		return Random.Range(0,3);
	}
	
	/// <summary>
	/// Picks a point inside zone zoneNumber, with the height band chosen by size. With
	/// playableAreaTop 800, small flags fall between the bottom and 400, medium between 400 and
	/// 600, and large between 600 and 800. The result is then clamped to the zone, with the middle
	/// transform as the top limit.
	/// </summary>
	private Vector2 GetRandomFlagLocation(int zoneNumber, float width, int sizeNumber) {
		float left =  Mathf.FloorToInt(playableAreaLeft + (zoneNumber * width));
		float right =  Mathf.FloorToInt(left + width );
		float top = playableAreaTop ;
		float bottom = playableAreaBottom ;
		
		// Any size outside FlagSizes falls back to the small band and dimensions.
		if(sizeNumber <0 || sizeNumber >= FlagSizes.Length) {
			sizeNumber = 0;
		}
		
		if(sizeNumber == 0) {		//for Small flags
			top = playableAreaTop/2;
		}
		else if(sizeNumber == 1) {		//for Medium Flags
			bottom = playableAreaTop/2;
			top = (playableAreaTop) - (playableAreaTop/4);
		}
		else {		//for Large flags
			float tempBottom = (playableAreaTop) - (playableAreaTop/4);	//changes the minimum spawn point for the cluster
			bottom = tempBottom;
		}
		
		Vector2 loc = new Vector2(Random.Range(left,right), Random.Range(bottom, top));

		Vector4 locationBounds = new Vector4( left, right, top, bottom );
		Vector2 fixedLocation = adjustedFlagLocation(loc, sizeNumber, false, locationBounds);
		return fixedLocation;
	}

  /// <summary>
  /// Moves the left and right markers to the screen's bottom corners, and re-projects the top,
  /// bottom and middle markers from the UI camera's screen space into this camera's world space.
  /// </summary>
  public void SetPlayableAreaPositions()
  {
    playableAreaRightTransform.position = orthoCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0));
    playableAreaLeftTransform.position = orthoCamera.ScreenToWorldPoint(new Vector3(0, 0));
    Vector3 topPos = MUISystem.instance.camera.WorldToScreenPoint(playableAreaTopTransform.position);
    Vector3 botPos = MUISystem.instance.camera.WorldToScreenPoint(playableAreaBottomTransform.position);
    Vector3 midPos = MUISystem.instance.camera.WorldToScreenPoint(playableAreaMiddleTransform.position);
    playableAreaTopTransform.position = orthoCamera.ScreenToWorldPoint(topPos);
    playableAreaBottomTransform.position = orthoCamera.ScreenToWorldPoint(botPos);
    playableAreaMiddleTransform.position = orthoCamera.ScreenToWorldPoint(midPos);
  }

  /// <summary>
  /// Has to run before StartAwarenessMode. It resets round state, stores the bounds and fills
  /// ChallengeFlags, FalseFlags, AnswerFlags and the distraction lists.
  /// </summary>
  public void SetupAwarenessMode(float left, float right, float top, float bottom, GameStateData state)
  {
    workingData = state;
    workingData.TimeToSubmit = 0;
    CanSubmitAnswer = false;

	elDistracTRON.RunningDistractions = 0;
    RandomizeColors();
	
    playableAreaLeft = left;
    playableAreaRight = right;
	playableAreaTop = top;
	playableAreaBottom = bottom;

		editFlagID = -1;
		usedAnswerFlags = 0;
		// Each of these flags gets its own zone across the playable width.
		int totalFlags = workingData.NumberOfFlags() + workingData.NumberOfFalseFlags();

		//zoneWidth is the total playable area width over total number of flags
		zoneWidth = calculateZoneWidth(playableAreaRight - playableAreaLeft, totalFlags);

		int flagCounter = 0;
		int falseFlagCounter = 0;
		// Each zone index receives exactly one item. A real flag is placed on a coin flip, or
		// whenever the false flags are used up, and otherwise a false flag is placed. For example,
		// two flags and one false flag may fill zones 0, 1 and 2 as real, false, real.
		for (int flag = 0; flag < totalFlags; flag++) {
		//can't just say totalflags
			
			if (flagCounter < workingData.NumberOfFlags()) {
				//assign randomly
				if (Random.Range(0,2) == 0 || falseFlagCounter >= workingData.NumberOfFalseFlags()) {
				
					//set one flag
					//-1 for "no color selected" when recalling the answers.
					workingData.AnswerFlags[flagCounter] = new FlagInfo(-1, -1, -1, new Vector2(-1000.0f,-1000.0f) );
					// The colors, sizes and wind speeds use the shuffled colors and random values,
					// and the location uses the zone index flag, not flagCounter, so false flags
					// can sit between real ones.
					workingData.ChallengeFlags[flagCounter].FlagColor = randomColors[flagCounter];
					workingData.ChallengeFlags[flagCounter].FlagSize = GetRandomFlagSize();
					workingData.ChallengeFlags[flagCounter].FlagWindSpeed = GetRandomFlagWindSpeed();
					workingData.ChallengeFlags[flagCounter].FlagLocation = GetRandomFlagLocation(flag, zoneWidth, (int)workingData.ChallengeFlags[flagCounter].FlagSize);
					
					flagCounter++;
					continue;
				}
			}
			if (falseFlagCounter < workingData.NumberOfFalseFlags() ) {
				//set one distraction
				Vector2 dLocation = GetRandomFlagLocation(flag, zoneWidth,Random.Range(0, FlagSizes.Length));
				// A false flag gets a random distraction number from 0 to 3 and shares the real
				// flags' display delay and duration.
				workingData.FalseFlags[falseFlagCounter] = new DistractionInfo("False Flag", Random.Range(0, 4), (float)(workingData.FlagDisplayDelay), (float)(workingData.FlagDisplayDuration), dLocation);
				falseFlagCounter++;
			}
			
			
		}
		
		if (workingData.HasMovingDistractions) {
			workingData.MovingObjects = new DistractionInfo[1];
			// The single moving distraction starts at a random time between 1.5 and 4.5 seconds
			// after the flags' display delay.
			workingData.MovingObjects[0] = new DistractionInfo("Moving", 0, Random.Range(workingData.FlagDisplayDelay + 1.5f, workingData.FlagDisplayDelay + 4.5f), 0, new Vector2(0, 0));
		}
		
		if (workingData.HasAnimatedDistractions) {
			workingData.AnimatedObjects = new DistractionInfo[1];
			// The animated distraction starts within one second after the flags finish displaying.
			float lowerBound = (float)(workingData.FlagDisplayDelay + workingData.FlagDisplayDuration);
			
			workingData.AnimatedObjects[0] = new DistractionInfo("Animated", 0, Random.Range(lowerBound, lowerBound+1.0f), 4, new Vector2(0, 0));
		}
		
	
	pflagTimer = 2;
  }

  /// <summary>
  /// Shows the challenge. Real flags take the first pool slots in order and false flags the next
  /// ones, each at its stored location, and all run the same delayed display coroutine. Answering
  /// begins once the display time has passed.
  /// </summary>
  public void StartAwarenessMode()
  {
		AEState = AwarenessModeState.Active;
    if (manager.tutorialMode)
    {
      manager.HideTutorials();
      manager.ShowTutorial(TutorialIndex.Instr_Remember);
    }
		
		int numAnswerFlags = 0;
		int numDistractions = 0;
		int totalFlags = workingData.NumberOfFlags() + workingData.NumberOfFalseFlags();
		isGopherAlready = false;	//change gopher var. to false until possibly gopher object is assigned
		for (int flag = 0; flag < totalFlags; flag++) {
			DisplayFlag displayFlag = AvailableDisplayFlags[flag].GetComponent<DisplayFlag>();

			if (numAnswerFlags < workingData.NumberOfFlags()) {
				displayFlag.SetDisplayFlagInfo( workingData.ChallengeFlags[flag].FlagColor, FlagSizes[workingData.ChallengeFlags[flag].FlagSize], workingData.ChallengeFlags[flag].FlagWindSpeed, workingData.ChallengeFlags[flag].FlagLocation, false );
				numAnswerFlags++;
			}
			else if (numDistractions < workingData.NumberOfFalseFlags()) {
				
				displayFlag.SetFalseFlag( workingData.FalseFlags[numDistractions].DistractionNumber, workingData.FalseFlags[numDistractions].Location );
				numDistractions++;
			}
			
			
			StartCoroutine(displayFlag.Display(workingData.FlagDisplayDelay, workingData.FlagDisplayDuration));
		}
		

		
		// A preset list of moving distractions takes priority over the one generated during setup.
		if (workingData.MovingDistractionList != null && workingData.MovingDistractionList.Length > 0) {
			elDistracTRON.StartMovingDistractions(workingData.MovingDistractionList, ( workingData.FlagDisplayDelay + workingData.FlagDisplayDuration));
		}
		else if(workingData.HasMovingDistractions) {
			elDistracTRON.StartMovingDistractions(workingData.MovingObjects, (workingData.FlagDisplayDelay + workingData.FlagDisplayDuration));
		}
		if (workingData.HasAnimatedDistractions) {
			elDistracTRON.StartStateDistractions(((DistractionInfo)workingData.AnimatedObjects[0]), workingData.HoleNumber);
		}
		StartCoroutine(StartAnswerModeDelay((workingData.FlagDisplayDelay + workingData.FlagDisplayDuration)));
	}
	
	private void StartAnswerMode() {
		AEState = AwarenessModeState.Answering;
    if (manager.tutorialMode)
    {
      manager.HideTutorials();
      manager.ShowTutorial(TutorialIndex.Instr_PlaceFlag);
    }
	}
	
	/// <summary>
	/// After the delay it waits for running distractions to finish, but gives up after about 10
	/// seconds of frames.
	/// </summary>
	private IEnumerator StartAnswerModeDelay(float delay) {
		
		yield return new WaitForSeconds((float)(delay));
		
		if (elDistracTRON.RunningDistractions > 0) {
			float runningDistractionsWaitTime = 0;		//10 sec emergency stop time so it doesn't hold up Kiosk Mode too long
			while (elDistracTRON.RunningDistractions > 0) {
				runningDistractionsWaitTime += Time.deltaTime;
				if (runningDistractionsWaitTime > 10){
				break;
				}
				yield return null;
			}
		}
		
		StartAnswerMode();
	}
	
	/// <summary>
	/// Ignored until every answer flag has been placed.
	/// </summary>
	public void Submit() {
		if ( usedAnswerFlags == workingData.ChallengeFlags.Length ) {
				
			SubmitAnswers();
		}
	}
	
	/// <summary>
	/// Stopping by name only affects the coroutine started by name in StartScoringFeedback.
	/// </summary>
	public void StopScoringFeedback()
	{
		StopCoroutine("ScoringFeedback");
	}
	
	public void StartScoringFeedback()
	{
		StartCoroutine("ScoringFeedback");
	}
	
	/// <summary>
	/// Shows the comparison, waits for all score popups to finish, then tells the manager that the
	/// comparison is over, hides the flags and advances the game.
	/// </summary>
	public IEnumerator ScoringFeedback() {
		
    if (manager.tutorialMode)
    {
      manager.HideTutorials();
    }
    
		ShowFlagComparison();
		yield return StartCoroutine(DoFlagScores());
		manager.AnswerComparisonDone();
		HideAllFlags();
		manager.ContinueToNextState();
	}
	
	/// <summary>
	/// The pool has to hold challenge plus answer flags. The first slots show the challenge flags
	/// with the final argument true, and the following slots show the answers using Show(true).
	/// </summary>
	private void ShowFlagComparison() {
		int totalFlags = workingData.ChallengeFlags.Length;
		totalFlags += workingData.AnswerFlags.Length;
		int challengeFlagCount = 0;
		int answerFlagCount = 0;
		
		for (int i = 0; i < totalFlags; i++) {
			DisplayFlag displayFlag = AvailableDisplayFlags[i].GetComponent<DisplayFlag>();

			if (i >= workingData.ChallengeFlags.Length) {
				displayFlag.SetDisplayFlagInfo( workingData.AnswerFlags[answerFlagCount].FlagColor, FlagSizes[workingData.AnswerFlags[answerFlagCount].FlagSize], workingData.AnswerFlags[answerFlagCount].FlagWindSpeed, workingData.AnswerFlags[answerFlagCount].FlagLocation, false );
				answerFlagCount++;
				displayFlag.Show(true);
			}
			else {
				displayFlag.SetDisplayFlagInfo( workingData.ChallengeFlags[challengeFlagCount].FlagColor, FlagSizes[workingData.ChallengeFlags[challengeFlagCount].FlagSize], workingData.ChallengeFlags[challengeFlagCount].FlagWindSpeed, workingData.ChallengeFlags[challengeFlagCount].FlagLocation, true );
				challengeFlagCount++;
				displayFlag.Show();
			}
			
			
		}
	}
	
	/// <summary>
	/// Moving to Inactive before EvaluateResults stops Update and HandleInput from changing the
	/// answers any further.
	/// </summary>
	private void SubmitAnswers() {
		AEState = AwarenessModeState.Active;
    
		HideAllFlags();

		if (workingData.ChallengeFlags.Length > 1) {		//sort the answer flags so they match the correct colors
			SortAnswers();
		}
		
		AEState = AwarenessModeState.Inactive;

		manager.EvaluateResults(workingData);
	}
	
	/// <summary>
	/// Reorders the answers so answer i has the color of challenge i. For example, challenge colors
	/// [2,4,1] and answer colors [1,2,4] swap slots 0 and 1 to give [2,1,4], then slots 1 and 2 to
	/// give [2,4,1]. A challenge color with no matching answer leaves that slot as it is.
	/// </summary>
	private void SortAnswers() {
		int start = 0;
		for (int challenge = 0; challenge < workingData.ChallengeFlags.Length; challenge++) {
			if (workingData.ChallengeFlags[challenge].FlagColor != workingData.AnswerFlags[challenge].FlagColor) {
				for (int i = start; i < workingData.AnswerFlags.Length; i++) {
					if (workingData.ChallengeFlags[challenge].FlagColor == workingData.AnswerFlags[i].FlagColor) {
						FlagInfo temp = workingData.AnswerFlags[challenge];
						workingData.AnswerFlags[challenge] = workingData.AnswerFlags[i];
						workingData.AnswerFlags[i] = temp;
						start = challenge + 1;
						break;
					}
				}
			}
			else {
				start = challenge + 1;
			}
		}
	}
	
	/// <summary>
	/// Hides every flag in the pool, used or not.
	/// </summary>
	public void HideAllFlags() {
		foreach(GameObject displayFlagObject in AvailableDisplayFlags)
		{
			DisplayFlag displayFlag = displayFlagObject.GetComponent<DisplayFlag>();
			displayFlag.Hide();
		}
	}

	/// <summary>
	/// Places a popup above each answer flag, higher for smaller size indices. A size outside 0 to
	/// 2 keeps the previous offset, starting from 0. Positions go to screen space through this
	/// camera, and the manager's scores are floored to integers.
	/// </summary>
	private IEnumerator DoFlagScores() {
		NumberOfFlagScores = workingData.AnswerFlags.Length;

		Vector3[] flagPosses = new Vector3[NumberOfFlagScores];
		int[] flagScores = new int[NumberOfFlagScores];
		float scoreYoffset = 0;

		for (int aFlag = 0; aFlag < workingData.AnswerFlags.Length; aFlag++)
    {
      switch ((int)workingData.AnswerFlags[aFlag].FlagSize)	//Small
			{
			case 0:
				scoreYoffset = 120;
      break;
			case 1:	//medium
				scoreYoffset = 100;
      break;
			case 2:	//large
				scoreYoffset = 80;
      break;
			}

      flagScores[aFlag] = Mathf.FloorToInt(manager.FlagScores[aFlag]);
			flagPosses[aFlag] = new Vector3(workingData.AnswerFlags[aFlag].FlagLocation.x, workingData.AnswerFlags[aFlag].FlagLocation.y + scoreYoffset);
			flagPosses[aFlag] = orthoCamera.WorldToScreenPoint(flagPosses[aFlag]);
		}

		yield return StartCoroutine(ScreenAwarenessSubmit.instance.DoAllScoreFeedback(flagPosses, flagScores));
	}

	/// <summary>
	/// Fades the popup in over half a second and holds it for 3 seconds. It then lerps toward the
	/// brain for one second, starting from its current position on each frame, and fades once near
	/// the brain before being deactivated.
	/// </summary>
	private IEnumerator DoAFlagScoreLerp(int index)
	{
		float t = 0;
		float time = 1.0f;
		float delaySecs = 3.0f;
		Vector3 tempPos = new Vector3(0, 0, ZLayers[1] + 0.6f);
		float alpha = 1;
		Color tempC;

		while (t < 1) 
			{
			t += Time.deltaTime*2;
			tempC = FlagScores[index].GetComponent<Renderer>().material.color;
			tempC.a = Mathf.Lerp(0,1,t);
			FlagScores[index].GetComponent<Renderer>().material.color = tempC;
			yield return null;
			}

		t = 0;
		
		yield return new WaitForSeconds(delaySecs);
		
		while (t < time) {
			t += Time.deltaTime;
			tempPos.x = FlagScores[index].transform.position.x;
			tempPos.y = FlagScores[index].transform.position.y;
			tempPos.x = Mathf.Lerp(tempPos.x, ObroVioBrainLocation.x, t);
			tempPos.y = Mathf.Lerp(tempPos.y, ObroVioBrainLocation.y, t);
			FlagScores[index].transform.position = tempPos;
			
			//These two if statements set the alpha on the flag score so it fades out as it gets to the brain
			if (FlagScores[index].transform.position.y >= ObroVioBrainLocation.y - 150) {
				if (Mathf.Abs(ObroVioBrainLocation.x - FlagScores[index].transform.position.x) <= 200) {
					alpha = Mathf.Lerp(alpha, 0, t);
				}
			}
			
			tempC = FlagScores[index].GetComponent<Renderer>().material.color;
			tempC.a = alpha;
			FlagScores[index].GetComponent<Renderer>().material.color = tempC;
			yield return null;
		}
		
		FlagScores[index].SetActive(false);
		NumberOfFlagScores--;
	}
	
	/// <summary>
	/// Fills every answer from its challenge flag at a set accuracy. Level 0 shifts wind, size and
	/// color by one each, upward unless at 2, 2 or 4 (so wind 2 becomes 1). Level 1 only shifts
	/// wind. Level 2 copies everything. Location and color are always copied first, and any other
	/// level leaves wind and size unchanged.
	/// </summary>
	private void ForceAnswerFlags(int answerNumber) {
		for (int flag = 0; flag < workingData.ChallengeFlags.Length; flag++) {
			workingData.AnswerFlags[flag].FlagLocation = workingData.ChallengeFlags[flag].FlagLocation;
			workingData.AnswerFlags[flag].FlagColor = workingData.ChallengeFlags[flag].FlagColor;
			
			int tempWSpeed = (int)workingData.ChallengeFlags[flag].FlagWindSpeed;
			int tempSize = (int)workingData.ChallengeFlags[flag].FlagSize;
			
			switch(answerNumber) {
			case 0: {	//be wrong
				if (tempWSpeed < 2) {
					workingData.AnswerFlags[flag].FlagWindSpeed = tempWSpeed + 1;
				}
				else {
					workingData.AnswerFlags[flag].FlagWindSpeed = tempWSpeed - 1;
				}
				if (tempSize < 2) {
					workingData.AnswerFlags[flag].FlagSize = tempSize + 1;
				}
				else {
					workingData.AnswerFlags[flag].FlagSize = tempSize - 1;
				}
				if (workingData.AnswerFlags[flag].FlagColor < 4) {
					workingData.AnswerFlags[flag].FlagColor = workingData.AnswerFlags[flag].FlagColor + 1;
				}
				else {
					workingData.AnswerFlags[flag].FlagColor = workingData.AnswerFlags[flag].FlagColor - 1;
				}
				break;
			}
			case 1: {	//be slightly correct
				if (tempWSpeed < 2) {
					workingData.AnswerFlags[flag].FlagWindSpeed = tempWSpeed + 1;
				}
				else {
					workingData.AnswerFlags[flag].FlagWindSpeed = tempWSpeed - 1;
				}
				workingData.AnswerFlags[flag].FlagSize = workingData.ChallengeFlags[flag].FlagSize;

				break;
			}
			case 2: {	//be optimum
				workingData.AnswerFlags[flag].FlagWindSpeed = workingData.ChallengeFlags[flag].FlagWindSpeed;
				workingData.AnswerFlags[flag].FlagSize = workingData.ChallengeFlags[flag].FlagSize;
				break;
			}
				
			}
			// Answer flag i is drawn in the pool slot that comes after all the challenge slots.
			if (workingData.ChallengeFlags.Length + flag < AvailableDisplayFlags.Length) {	//might never happen but cover our butts anyway
          int index = workingData.ChallengeFlags.Length + flag;
				Vector3 tempPos = AvailableDisplayFlags[index].transform.position;
				tempPos.x = workingData.AnswerFlags[flag].FlagLocation.x;
				tempPos.y = workingData.AnswerFlags[flag].FlagLocation.y;
				AvailableDisplayFlags[index].transform.position = tempPos;
				
				DisplayFlag tempFlag = AvailableDisplayFlags[index].GetComponent<DisplayFlag>();
				tempFlag.SetDisplayFlagInfo( workingData.AnswerFlags[flag].FlagColor, FlagSizes[workingData.AnswerFlags[flag].FlagSize], workingData.AnswerFlags[flag].FlagWindSpeed, workingData.AnswerFlags[flag].FlagLocation, false );
				tempFlag.Show();
			}
		}
		// Marks every answer as placed and enables submitting, as if the player had finished.
		MovingFlag = false;
		editFlagID = -1;
		isFlagBeingEdited = false;
		usedAnswerFlags = workingData.AnswerFlags.Length;
		CanSubmitAnswer = true;
		ScreenAwarenessSubmit.instance.SubmitButtonToggle(true);
	}
}
