/*
 * Drives a top-down map camera and a map ball over a maze, and sets the facing of wall tops and
 * spacers. Init runs once from Start: it caches the scene's wall, spacer and floor tiles and the
 * camera's resting position. Public calls start coroutines that spin, rotate, zoom, hide or show
 * the camera and ball. Rotation and zoom share mapCamStartPos as the zoomed-out resting spot, and
 * camera hides share cameraHideCount so a newer hide cancels an older one. The serializable
 * classes at the end hold maze data: a tile list and a single start/end pair.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdaptabilityMapManager : MonoBehaviour
{
	private const float WALLTHICKNESS = 60f;
	private const float WALLLENGTH = 100f;
	private const float SPACERDIM = 52f;
	private const float SPACERDOWNDIM = 1f;
	private const float ORIGNALWALLTHICKNESS = 10f;	
	/// <summary>
	/// Orthographic sizes that CameraZoom eases between.
	/// </summary>
	float zoomedOutSize = 557.03f;
	float zoomedInSize = 160f;
	
	AdaptabilityGameManager manager;
	
	public Material wallTopUpMaterial;
	public Material wallTopGreenMaterial;
	public Material wallTopFairwayMaterial;
	public Material wallTopRoughMaterial;
	public Material wallTopSandMaterial;
	public Material wallTopWaterMaterial;
	
	public Material wallSpacerMaterial;
	
	AdaptabilityWallTile[] mazeWalls;
	AdaptabilityWallSpacerTile[] wallSpacers;
	
	/// <summary>
	/// Keyed by "x_y" from each floor tile's position, so a tile at (3, 7) is stored under "3_7";
	/// Add throws if two tiles share a position.
	/// </summary>
	Dictionary<string, AdaptabilityFloorTile> fairwayFloors;
	public bool initialized;
	public Camera MapCamera;
	/// <summary>
	/// Resting camera position when zoomed out; Init takes the scene value, CameraRotate replaces
	/// it with the target for the new angle, and CameraZoom recomputes it from the current yaw
	/// before easing out.
	/// </summary>
	Vector3 mapCamStartPos;
	[SerializeField]
	GameObject MapBall;
	int cameraHideCount;
	#region Camera and Ball routines
	/// <summary>
	/// Handles kept so a new rotate or zoom request can stop the one already running.
	/// </summary>
	IEnumerator camRotateRoutine;
	IEnumerator camZoomRoutine;
	#endregion
	
	void Start()
	{
		// OnCleanUp removes this subscription again.
		GameManager.instance.onCleanUp += OnCleanUp;
		Init();
	}

	void Init()
	{
		// Guards against a second run, which would re-add the same dictionary keys and throw.
		if(!initialized)
		{
			manager = FindObjectOfType<AdaptabilityGameManager>();
			fairwayFloors = new Dictionary<string, AdaptabilityFloorTile>();
			mapCamStartPos = MapCamera.transform.position;
			
			mazeWalls = FindObjectsOfType(typeof(AdaptabilityWallTile)) as AdaptabilityWallTile[];
			wallSpacers = FindObjectsOfType(typeof(AdaptabilityWallSpacerTile)) as AdaptabilityWallSpacerTile[];
			AdaptabilityFloorTile[] floorTiles = FindObjectsOfType<AdaptabilityFloorTile>();
			
			foreach(AdaptabilityFloorTile ft in floorTiles)
			{
				string index = string.Empty;
				
				index = ft.position.x.ToString() + "_" + ft.position.y.ToString();
				fairwayFloors.Add(index, ft);
			}
			
			initialized = true;
		}
	}
	
	void OnCleanUp()
	{
		// Empty arrays rather than null, so RedrawTheWalls after cleanup simply loops over
		// nothing.
		mazeWalls = new AdaptabilityWallTile[0];
		wallSpacers = new AdaptabilityWallSpacerTile[0];
		fairwayFloors.Clear();
		GameManager.instance.onCleanUp -= OnCleanUp;
	}
	
	public void Pause(bool pause, bool showCamera)
	{
	}
	
	public void EnablePlayerHelp(bool help, float duration = -1f)
	{
	}
	
	/// <summary>
	/// Turns yaw a full 360 degrees over duration seconds with pitch held at 90; multiplier
	/// normalises time, so duration 2 adds deltaTime*0.5 per frame and ends after about 2 s, and
	/// duration 0 gives an infinite step that ends after one frame.
	/// </summary>
	IEnumerator CameraSpin(float duration)
	{
		float turnTimer = 0f;
		Vector3 start = new Vector3(90f, 0f, 0f);
		Vector3 end = new Vector3(90f, 360f, 0f);
		
		float multiplier = 1f / duration;
		while(turnTimer <= 1f)
		{
			turnTimer += Time.deltaTime * multiplier;
			Vector3 turn = Vector3.Lerp(start, end, turnTimer);
			turn.x = 90f;
			turn.z = 0f;
			MapCamera.transform.localEulerAngles = turn;
			yield return null;
		}
		// Yaw 0 looks the same as 360, so this final snap does not jump.
		MapCamera.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
	}
	
	/// <summary>
	/// Turns yaw by degrees and slides to the matching GetRotatedPosition in about 0.2 s
	/// (multiplier 5); mapCamStartPos is updated before the loop so a zoom-out during the turn
	/// already heads for the new spot.
	/// </summary>
	IEnumerator CameraRotate(float degrees)
	{
		float turner = 0f;
		
		Transform rotateTransform = MapCamera.transform;
		
		float mazeRotY = rotateTransform.localEulerAngles.y;
		Vector3 startRot = new Vector3(90f, mazeRotY, 0f);
		Vector3 endRot = new Vector3(90f, mazeRotY + degrees, 0f);
		
		Vector3 startPos = rotateTransform.localPosition;
		Vector3 lerpPos = startPos;
		// For example, current yaw 0 and degrees 90 round to 90, giving (40, 800, -40).
		Vector3 endPos = GetRotatedPosition(Mathf.RoundToInt(mazeRotY + degrees));
		mapCamStartPos = endPos;
	
		float multiplier = 5f;
		while(turner <= 1f)
		{
			turner += Time.deltaTime * multiplier;
			Vector3 turn = Vector3.Lerp(startRot, endRot, turner);
			lerpPos = Vector3.Lerp(startPos, endPos, turner);
			
			rotateTransform.localEulerAngles = turn;
			rotateTransform.localPosition = lerpPos;
			yield return null;
		}
		rotateTransform.localEulerAngles = endRot;
		rotateTransform.localPosition = endPos;
		yield return null;
	}
	
	/// <summary>
	/// Adds or removes at most one turn: -90 becomes 270 and 450 becomes 90, but -450 only reaches
	/// -90.
	/// </summary>
	public void RotationRollOver(ref float degrees)
	{
		if(degrees < 0f)
		{
			degrees = degrees + 360f;
		}
		if(degrees >= 360f)
		{
			degrees = degrees - 360f;
		}
	}
	
	/// <summary>
	/// Only yaws that round to 90, 180 or 270 get an offset; 0 and any other angle give (0, 800,
	/// 0).
	/// </summary>
	Vector3 GetRotatedPosition(float degrees)
	{
		RotationRollOver(ref degrees);
		Vector3 retVector = new Vector3(0f, 800f, 0f);
		
		switch(Mathf.RoundToInt(degrees))
		{
		case 90:
			retVector.Set(40f, 800f, -40f);
			break;
		case 180:
			retVector.Set(0f, 800f, -80f);
			break;
		case 270:
			retVector.Set(-40f, 800f, -40f);
			break;
		}
		
		return retVector;
	}
	
	/// <summary>
	/// With zoomIn, eases in over 0.75 s toward the controller, snaps, follows it for duration
	/// seconds, then eases out over 0.75 s to mapCamStartPos and zoomedOutSize; with zoomIn false
	/// only that final ease-out runs, starting from the current state.
	/// </summary>
	IEnumerator CameraZoom(float duration, bool zoomIn = true, bool instantaneous = false)
	{
		float timer = 0f;
		
		float zoomStart = MapCamera.orthographicSize;
		float zoomLerp = zoomStart;
		float zoomEnd = zoomedInSize;
		
		Vector3 posStart = MapCamera.transform.position;
		Vector3 posLerp = posStart;
		Vector3 posEnd = manager.controller.transform.position; posEnd.y = 800f;
		
		// Both eases take 0.75 s whatever duration is.
		float inverseTime = 1f / 0.75f;
		
		if(zoomIn && !instantaneous)
		{	
			while(timer < 1f)
			{
				timer += Time.deltaTime * inverseTime;
				
				// The target is re-read each frame so the camera tracks a moving controller while
				// its height stays at 800.
				posEnd = manager.controller.transform.position; posEnd.y = 800f;
				posLerp = Vector3.Lerp(posStart, posEnd, timer);
				zoomLerp = Mathf.Lerp(zoomStart, zoomEnd, timer);
				
				MapCamera.transform.position = posLerp;
				MapCamera.orthographicSize = zoomLerp;
				
				yield return null;
			}
		}
		
		// An instantaneous zoom-in reaches this snap with no ease.
		if(zoomIn)
		{
			MapCamera.transform.position = posEnd;
			MapCamera.orthographicSize = zoomEnd;
		}
		timer = 0f;
		
		while(zoomIn && timer < duration)
		{
			timer += Time.deltaTime;
			posEnd = manager.controller.transform.position; posEnd.y = 800f;
			MapCamera.transform.position = posEnd;
			yield return null;
		}
		// The resting spot is recomputed from the current yaw, so the ease-out respects any
		// rotation made meanwhile.
		mapCamStartPos = GetRotatedPosition(MapCamera.transform.localEulerAngles.y);
		// The ease-out starts wherever the camera is now.
		posEnd = MapCamera.transform.position;
		zoomEnd = MapCamera.orthographicSize;
		timer = 0f;
		while(timer < 1f)
		{
			timer += Time.deltaTime * inverseTime;
			
			posLerp = Vector3.Lerp(posEnd, mapCamStartPos, timer);
			zoomLerp = Mathf.Lerp(zoomEnd, zoomedOutSize, timer);
			
			MapCamera.transform.position = posLerp;
			MapCamera.orthographicSize = zoomLerp;
			
			yield return null;
		}
		
		posStart.y = 800f;
		MapCamera.transform.position = mapCamStartPos;
		MapCamera.orthographicSize = zoomedOutSize;
	}
	
	/// <summary>
	/// The second zoom has duration -1, so its follow phase is skipped and it eases back out right
	/// after easing in; neither zoom is stored in camZoomRoutine, so ZoomTheCamera cannot stop
	/// them.
	/// </summary>
	IEnumerator CameraZoomOutThenIn(float duration)
	{
		yield return StartCoroutine(CameraZoom(duration, false, false));
		StartCoroutine(CameraZoom(-1f, true, false));
	}
	
	/// <summary>
	/// Sets enabled to showCamera, waits duration, then flips it; at exactly -1 the wait is skipped
	/// and showCamera is kept, so HideTheCamera(2) disables now and re-enables after 2 s while
	/// HideTheCamera(-1) just disables.
	/// </summary>
	IEnumerator CameraHide(float duration, bool showCamera = false, bool skipBlinky = false)
	{
		// currently doing nothing regarding skipBlinky
		int run = cameraHideCount;
		
		float timer = 0f;
		MapCamera.enabled = showCamera;
		while(timer < duration)
		{
			
			// The count is raised by HideTheCamera and ShowThenHideTheCamera before they start a
			// new hide, so an earlier running hide stops waiting. Each run keeps the count it saw
			// on its first step.
			if(run != cameraHideCount)
			{
				yield break;
			}
			
			timer += Time.deltaTime;
			
			yield return null;			
		}
		// A run stopped by a newer one ends above without changing the camera.
		MapCamera.enabled = duration > -1f ? !showCamera : showCamera;
	}
	
	IEnumerator CameraShowThenHide(float duration)
	{
		int run = cameraHideCount;
		yield return StartCoroutine(CameraHide(duration, true));
		// Skips the final hide if a newer hide request came in while showing.
		if(run == cameraHideCount)
			StartCoroutine(CameraHide(-1f));
	}
	
	/// <summary>
	/// Same pattern as CameraHide without a run counter, so overlapping calls each flip the ball
	/// when they finish.
	/// </summary>
	IEnumerator BallHide(float duration, bool showBall = false)
	{
		float timer = 0f;
		MapBall.SetActive(showBall);
		while(timer < duration)
		{
			timer += Time.deltaTime;
			yield return null;			
		}
		MapBall.SetActive(duration > -1f ? !showBall : showBall);
	}
	
	IEnumerator BallShowThenHide(float duration)
	{
		yield return StartCoroutine(BallHide(duration, true));
		StartCoroutine(BallHide(-1f));
	}
	#region Camera Controls
	public void SpinTheCamera(float duration)
	{
		StartCoroutine(CameraSpin(duration));
	}
	/// <summary>
	/// Stops any running turn first; the new turn starts from whatever yaw the stopped one reached.
	/// </summary>
	public void RotateTheCamera(float rotation)
	{	
		if(camRotateRoutine != null)
		{
			StopCoroutine(camRotateRoutine);
		}
		camRotateRoutine = CameraRotate(rotation);
		StartCoroutine(camRotateRoutine);
	}
	public void ZoomTheCamera(float duration, bool zoomIn = true, bool instantaneous = false)
	{
		if(camZoomRoutine != null)
		{
			StopCoroutine(camZoomRoutine);
		}
		camZoomRoutine = CameraZoom(duration, zoomIn, instantaneous);
		StartCoroutine(camZoomRoutine);
	}
	public void ZoomTheCameraOutThenIn(float duration)
	{
		StartCoroutine(CameraZoomOutThenIn(duration));
	}
	public void HideTheCamera(float duration, bool showCamera = false, bool skipBlinky = false)
	{
		// Raised before starting so any older CameraHide run sees the change and stops.
		cameraHideCount++;
		StartCoroutine(CameraHide(duration, showCamera, skipBlinky));
	}
	public void ShowThenHideTheCamera(float duration)
	{
		cameraHideCount++;
		StartCoroutine(CameraShowThenHide(duration));
	}
	#endregion
	public void HideTheBall(float duration, bool showBall = false)
	{
		StartCoroutine(BallHide(duration, showBall));
	}
	/// <summary>
	/// Runs BallShowThenHide: the ball is shown for duration seconds, then hidden with no end time.
	/// </summary>
	public void HideThenShowTheBall(float duration)
	{
		StartCoroutine(BallShowThenHide(duration));
	}
	#region Wall Redraw
	//Allows a search for all wall types,
	//Does not need a beginning instantiation
	public static void RedrawTheWallsExpensive()
	{
		// Searches the scene on every call, so it works without Init.
		DoRedrawTheWalls(
			FindObjectsOfType(typeof(AdaptabilityWallTile)) as AdaptabilityWallTile[], 
			FindObjectsOfType(typeof(AdaptabilityWallSpacerTile)) as AdaptabilityWallSpacerTile[]);
	}
	//Assumes the wall lists have been instantiated
	public void RedrawTheWalls()
	{
		// Uses the arrays cached by Init; after cleanup they are empty and nothing changes.
		DoRedrawTheWalls(mazeWalls, wallSpacers);
	}
	//Actual redraw routine
	static void DoRedrawTheWalls(AdaptabilityWallTile[] walls, AdaptabilityWallSpacerTile[] spacers)
	{
		AdaptabilityMazeManager mazerager = FindObjectOfType<AdaptabilityMazeManager>();
		//Rotate mazeWalls
		foreach(AdaptabilityWallTile wall in walls)
		{
			MeshRenderer wallMesh = null;
			
			MeshRenderer[] childMeshRends = wall.GetComponentsInChildren<MeshRenderer>();
			
			foreach(MeshRenderer mr in childMeshRends)
			{
				// The top mesh is found by the child name "EdgeTop"; if several match, the last
				// one wins.
				if(mr.name == "EdgeTop")
				{
					wallMesh = mr;
				}
			}
			
			// Wall tiles get their top at 90 degrees and Exterior tiles at -90; other types are
			// left as they are.
			if(wall.tileData.tileType == AdaptabilityTileType.Wall && wallMesh != null)
			{
				wallMesh.transform.localEulerAngles = new Vector3(90f, 0f ,0f);
			}
			else if(wall.tileData.tileType == AdaptabilityTileType.Exterior && wallMesh != null)
			{
				wallMesh.transform.localEulerAngles = new Vector3(-90f, 0f ,0f);
			}
		}
		
		//Parse wall spacers.
		//Orient top in the direction of surrounding walls
		//Orient down away from surrounding walls			
		foreach(AdaptabilityWallSpacerTile spacerTile in spacers)
		{
			bool anyWalls = false;
			// The four orthogonal neighbours, one step along y and along x.
			AdaptabilityWallTile thisWall = mazerager.GetWallTile(spacerTile.position.x, spacerTile.position.y + 1);
			AdaptabilityWallTile thatWall = mazerager.GetWallTile(spacerTile.position.x, spacerTile.position.y - 1);
			AdaptabilityWallTile northWall = mazerager.GetWallTile(spacerTile.position.x + 1, spacerTile.position.y);
			AdaptabilityWallTile southWall = mazerager.GetWallTile(spacerTile.position.x - 1, spacerTile.position.y);
			
			if(mazerager != null)
			{
				if((thisWall != null && thisWall.tileData.tileType == AdaptabilityTileType.Wall) ||
					(thatWall != null && thatWall.tileData.tileType == AdaptabilityTileType.Wall) ||
					(northWall != null && northWall.tileData.tileType == AdaptabilityTileType.Wall) ||
					(southWall != null && southWall.tileData.tileType == AdaptabilityTileType.Wall))
				{
					anyWalls = true;
				}
			}
			
			if(spacerTile != null)
			{
				MeshRenderer spacerMesh = spacerTile.GetComponentInChildren<MeshRenderer>();				
				// Any neighbour of type Wall gives 90 degrees, otherwise -90; a spacer whose only
				// neighbours are Exterior gets -90.
				spacerMesh.transform.localEulerAngles = anyWalls ? 
					new Vector3(90f, 0f, 0f) : 
					new Vector3(-90f, 0f, 0f);
			}
		}
	}

	/// <summary>
	/// Picks the floor type a wall top should match from the two floors it divides: y±1 for a wall
	/// that is not vertical, x±1 for a vertical one.
	/// </summary>
	AdaptabilityTileType DetermineWallTopType(AdaptabilityWallTile wall)
	{
		AdaptabilityTileType final = AdaptabilityTileType.Invalid;
		AdaptabilityTileType a = AdaptabilityTileType.Invalid;
		AdaptabilityTileType b = AdaptabilityTileType.Invalid;
		//Find the floor tiles surrounding this tile
		AdaptabilityFloorTile fa = manager.mazeManager.GetFloorTile(wall.position.x, wall.position.y + 1);
		AdaptabilityFloorTile fb = manager.mazeManager.GetFloorTile(wall.position.x, wall.position.y - 1);
		AdaptabilityFloorTile fc = manager.mazeManager.GetFloorTile(wall.position.x + 1, wall.position.y);
		AdaptabilityFloorTile fd = manager.mazeManager.GetFloorTile(wall.position.x - 1, wall.position.y);

		
		//Separate into two types: vertical and horizontal walls.
		//Independently determine the type of each side
		
		if(!wall.isVertical)
		{
			if(fa != null)
			{
				a = fa.tileData.tileType;
			}
			if(fb != null)
			{
				b = fb.tileData.tileType;
			}
			
		}
		else
		{
			if(fc != null)
			{
				a = fc.tileData.tileType;
			}
			
			if(fd != null)
			{
				b = fd.tileData.tileType;
			}		
		}
		//Determine the FINAL type based on the two types
		//(ex., does this wall's surface texture change if both sides are the same?, etc.)
		
		if(a == b && a != AdaptabilityTileType.Invalid)
		{
			final = a;
		}
		else if(a == AdaptabilityTileType.Green || 
			a == AdaptabilityTileType.Fairway ||
			a == AdaptabilityTileType.Rough)
		{
			if(a != AdaptabilityTileType.Invalid)
			{
				final = a;
			}
			else
			{
				if(b != AdaptabilityTileType.Invalid)
				{
					final = b;
				}
			}
		}
		else
		{
			if(b != AdaptabilityTileType.Invalid)
			{
				final = b;
			}
		}
		
		return final;
	}
	
	/// <summary>
	/// Any type not listed, Invalid included, returns null; wallTopUpMaterial is never chosen here.
	/// </summary>
	Material DetermineWallTopMat(AdaptabilityTileType tileType)
	{
		Material mat = null;
		switch(tileType)
		{
		case AdaptabilityTileType.Green:
			mat = wallTopGreenMaterial;
			break;
		case AdaptabilityTileType.Fairway:
			mat = wallTopFairwayMaterial;
			break;
		case AdaptabilityTileType.Rough:
			mat = wallTopRoughMaterial;
			break;
		case AdaptabilityTileType.Sand:
			mat = wallTopSandMaterial;
			break;
		case AdaptabilityTileType.Water:
			mat = wallTopWaterMaterial;
			break;
		}
		return mat;
	}
	#endregion
}

/// <summary>
/// A grid point with a facing; the parameterless constructor leaves the direction Invalid.
/// </summary>
[System.Serializable]
public class DirectionalPoint 
{ 
	public Point point = new Point(0, 0);
	public CardinalDirection direction = CardinalDirection.Invalid;
	public DirectionalPoint(Point newPoint, CardinalDirection newCardinalDirection)
	{
		point = newPoint;
		direction = newCardinalDirection;
	}
	
	public DirectionalPoint()
	{
		point = new Point();
		direction = CardinalDirection.Invalid;
	}
}
[System.Serializable]
public class StartEndPair 
{ 
	public DirectionalPoint startDirectionalPoint = new DirectionalPoint();
	public Point endPoint = new Point(0,0);
}

/// <summary>
/// Holds a maze's tiles and its start/end pair; the get and set methods deal in collections, but
/// only one pair is stored.
/// </summary>
public class AdaptabilityMaze : ScriptableObject 
{
	public StartEndPair startEndPairOne;

	public List<AdaptabilityTileData> AdaptabilityTiles;
	
	public AdaptabilityMaze(AdaptabilityMaze newMaze)
	{
		// The list object is shared with newMaze, not copied, so later edits through either maze
		// show in both.
		AdaptabilityTiles = newMaze.AdaptabilityTiles;
		
		SetStartEndPairs(newMaze.GetStartEndPairs().ToArray());
	}

	public void SetMaze(AdaptabilityMaze newMaze)
	{
		AdaptabilityTiles = newMaze.AdaptabilityTiles;
		
		SetStartEndPairs(newMaze.GetStartEndPairs().ToArray());
	}
	
	public void SetStartEndPairs(params StartEndPair[] startEndPairs)
	{
		// Only the first element is kept and any others are ignored; an empty call throws
		// IndexOutOfRangeException.
		startEndPairOne = startEndPairs[0];
	}
	
	public List<StartEndPair> GetStartEndPairs()
	{
		// Always holds exactly one entry, which is null if no pair was set.
		List<StartEndPair> retStartEndPairs = new List<StartEndPair>();
		
		retStartEndPairs.Add(startEndPairOne);
		
		return retStartEndPairs;
	}
}
