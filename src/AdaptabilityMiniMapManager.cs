/*
 * Drives the minimap. At start it indexes every wall, wall-spacer and floor tile in the scene
 * under an "x_y" key, and on request it redraws the raised tops of walls and spacers to match each
 * tile's current type. The public wrapper methods start coroutines for camera and ball effects:
 * spins, relative turns, swaps between the minimap and zoom cameras, and timed hides or shows.
 * Camera hides share cameraHideCount, so a newer hide cancels an older one that is still waiting.
 * The index is emptied when the game manager raises its clean-up event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdaptabilityMiniMapManager : MonoBehaviour
{
	/// <summary>
	/// Thickness given to the short axes of a raised wall top; axes at or above WALLLENGTH count as
	/// the wall's length and are kept.
	/// </summary>
	private const float WALLTHICKNESS		= 60.0f;
	private const float WALLLENGTH			= 100.0f;
	private const float SPACERDIM			= 52.0f;
	private const float SPACERDOWNDIM		= 1.0f;
	private const float ORIGNALWALLTHICKNESS= 10.0f;
	
	private AdaptabilityGameManager manager				= null;
	
	public Material wallTopUpMaterial					= null;
	public Material wallTopGreenMaterial				= null;
	public Material wallTopFairwayMaterial				= null;
	public Material wallTopRoughMaterial				= null;
	public Material wallTopSandMaterial					= null;
	public Material wallTopWaterMaterial				= null;
	public Material wallSpacerMaterial					= null;
	
	private Dictionary<string, AdaptabilityWallTile>		mazeWalls				= null;
	private Dictionary<string, AdaptabilityWallSpacerTile>	wallSpacers				= null;
	private Dictionary<string, AdaptabilityFloorTile>		fairwayFloors			= null;
	
	public bool initialized								= false;
	public Camera MinimapCamera							= null;
	[SerializeField] private Camera ZoomCam				= null;
	[SerializeField] private GameObject MinimapBall		= null;
	
	private int cameraHideCount							= 0;
	
	//--//
	//Unity Functions
	private void Start()
	{
		// Subscribes before Init so OnCleanUp can later empty the dictionaries and unsubscribe
		// itself.
		GameManager.instance.onCleanUp			+= OnCleanUp;
		
		Init();
	}

	//--//
	//Initialization Functions
	private void Init()
	{
		if(!initialized)
		{
			manager					= FindObjectOfType<AdaptabilityGameManager>();
			
			//Maze Walls
			mazeWalls				= new Dictionary<string, AdaptabilityWallTile>();
			fairwayFloors			= new Dictionary<string, AdaptabilityFloorTile>();
			wallSpacers				= new Dictionary<string, AdaptabilityWallSpacerTile>();
			
			MinimapCamera.enabled	= true;
			ZoomCam.enabled			= false;
			
			AdaptabilityWallTile[] walls							= FindObjectsOfType<AdaptabilityWallTile>();
			AdaptabilityWallSpacerTile[] spacers					= FindObjectsOfType<AdaptabilityWallSpacerTile>();
			AdaptabilityFloorTile[] fairways						= FindObjectsOfType<AdaptabilityFloorTile>();

			foreach(AdaptabilityWallTile wt in walls)
			{
				string keyStr	= string.Empty;
				
				keyStr = wt.position.x.ToString() + "_" + wt.position.y.ToString();
				
				// Dictionary.Add throws on a repeated key, so two tiles of the same kind at one
				// position would stop initialization here.
				mazeWalls.Add(keyStr, wt);
			}
			
			foreach(AdaptabilityWallSpacerTile wst in spacers)
			{
				string keyStr	= string.Empty;
				
				keyStr = wst.position.x.ToString() + "_" + wst.position.y.ToString();
				
				wallSpacers.Add(keyStr, wst);
			}
			
			foreach(AdaptabilityFloorTile ft in fairways)
			{
				string keyStr	= string.Empty;
				
				keyStr = ft.position.x.ToString() + "_" + ft.position.y.ToString();
				
				fairwayFloors.Add(keyStr, ft);
			}
			
			initialized = true;
		}
	}
	
	//--//
	//Clean up Functions
	private void OnCleanUp()
	{
		mazeWalls.Clear();
		wallSpacers.Clear();
		fairwayFloors.Clear();
		
		GameManager.instance.onCleanUp		-= OnCleanUp;
	}
	
	//--//
	//Update Manager
	public void Pause(bool pause, bool showCamera)
	{
		
	}
	
	//--//
	//Update Functions
	public void EnablePlayerHelp(bool help, float duration = -1.0f)
	{
	}
	
	//--//
	//Helper Functions
	IEnumerator CameraSpin(float duration)
	{
		float turnTimer		= 0.0f;
		
		Vector3 start		= new Vector3(90.0f, 0.0f, 0.0f);
		Vector3 end			= new Vector3(90.0f, 360.0f, 0.0f);
		// Progress runs from 0 to 1 at 1/duration per second; with duration 2 the camera turns 180
		// degrees per second around Y while X stays at 90, looking straight down.
		float multiplier	= 1 / duration;
		
		while(turnTimer <= 1.0f)
		{
			turnTimer				+= Time.deltaTime * multiplier;
			
			// Vector3.Lerp clamps its fraction to 1, so the last frame lands on 360 before the
			// loop exits.
			Vector3 turn			= Vector3.Lerp (start, end, turnTimer);
			turn.x					= 90;
			turn.z					= 0;
			
			MinimapCamera.transform.localEulerAngles	= turn;
			
			yield return null;
		}
		
		// Resets to 0, the same heading as 360, so later relative turns start from a plain angle.
		MinimapCamera.transform.localEulerAngles		= new Vector3(90.0f, 0.0f, 0.0f);
	}
	
	IEnumerator CameraRotate(float degrees)
	{
		float turner		= 0.0f;
		
		// Turns relative to the current heading; the fixed rate of 5 per second finishes in about
		// 0.2 seconds whatever the angle.
		float minimapRotY	= MinimapCamera.transform.localEulerAngles.y;
		
		Vector3 start		= new Vector3(90.0f, minimapRotY, 0.0f);
		Vector3 end			= new Vector3(90.0f, minimapRotY + degrees, 0.0f);
		float multiplier	= 5.0f;
		
		while(turner <= 1.0f)
		{
			turner				+= Time.deltaTime * multiplier;
			
			Vector3 turn		= Vector3.Lerp (start, end, turner);
			turn.x				= 90;
			turn.z				= 0;
			
			MinimapCamera.transform.localEulerAngles		= turn;
			
			yield return null;
		}
		
		MinimapCamera.transform.localEulerAngles			= new Vector3(90.0f, minimapRotY + degrees, 0.0f);
		
		yield return null;
	}
	
	IEnumerator CameraZoom(float duration, bool zoomIn = true)
	{
        float timer 				= 0.0f;

        // Switches cameras at once. With duration -1 the wait loop never runs and the swap back is
        // skipped, so the switch stays until another call changes it.
        MinimapCamera.enabled 		= !zoomIn;
        ZoomCam.enabled 			= zoomIn;

        while (timer < duration)
        {
            timer					+= Time.deltaTime;
            yield return null;
        }

        if (duration > -1.0f)
        {
            ZoomCam.enabled 		= !zoomIn;
            MinimapCamera.enabled 	= zoomIn;
        }
	}
	
	IEnumerator CameraZoomOutThenIn(float duration)
	{
		// The timed zoom-out swaps back to the zoom camera when it ends; the open-ended zoom-in
		// after it keeps the zoom camera on.
		yield return StartCoroutine(CameraZoom(duration, false));

		StartCoroutine(CameraZoom(-1.0f, true));
	}
	
	IEnumerator CameraHide(float duration, bool showCamera = false, bool skipBlinky = false)
	{
		// Each hide takes a new id; any earlier hide loop sees a newer id and stops on its next
		// frame without changing the camera.
		int hideId						= ++cameraHideCount;
		
		float timer						= 0.0f;
		
		// For the duration the minimap camera takes showCamera, and the zoom camera is turned off.
		MinimapCamera.enabled			= showCamera;
		ZoomCam.enabled					= false;
		
		while(timer < duration)
		{
			if(hideId != cameraHideCount)
				yield break;
			
			timer						+= Time.deltaTime;
			yield return null;
		}
		
		// A timed hide flips to the opposite state at the end, so HideTheCamera(3) hides the
		// minimap for three seconds and then shows it. With -1 the loop is skipped and the
		// starting state is kept.
		MinimapCamera.enabled = duration > -1.0f ? !showCamera : showCamera;
	}
	
	IEnumerator CameraShowThenHide(float duration)
	{
		// Predicts the id the inner hide will take. If no other hide has begun by the time that
		// hide ends, the camera is left hidden with no time limit; a newer hide started meanwhile
		// takes over instead.
		int showId = cameraHideCount + 1;
		yield return StartCoroutine(CameraHide(duration, true, false));
		
		if(showId == cameraHideCount)
			StartCoroutine(CameraHide(-1.0f, false, false));
	}
	
	IEnumerator BallHide(float duration, bool showBall = false)
	{
		float timer					= 0.0f;
		
		// Same timing rule as CameraHide but without an id, so overlapping ball hides do not
		// cancel each other and each one's end state applies when it finishes.
		MinimapBall.SetActive(showBall);
		
		while(timer < duration)
		{
			timer					+= Time.deltaTime;
			yield return null;
		}
		
		MinimapBall.SetActive(duration > -1.0f ? !showBall : showBall);
	}
	
	IEnumerator BallShowThenHide(float duration)
	{
		yield return StartCoroutine(BallHide(duration, true));
		
		// The timed show hides the ball when it ends; this open-ended call then keeps it hidden.
		StartCoroutine(BallHide(-1.0f, false));
	}
	
	//--//
	//Super Special Functions
	public void SpinTheCamera(float duration)
	{
		StartCoroutine(CameraSpin(duration));
	}
	
	public void RotateTheCamera(float rotation)
	{
		StartCoroutine(CameraRotate(rotation));
	}
	
	public void ZoomTheCamera(float duration, bool zoomIn = true)
	{
		StartCoroutine(CameraZoom(duration, zoomIn));
	}
	
	public void ZoomTheCameraOutThenIn(float duration)
	{
		StartCoroutine(CameraZoomOutThenIn(duration));
	}
	
	public void HideTheCamera(float duration, bool showCamera = false, bool skipBlinky = false)
	{
		StartCoroutine(CameraHide(duration, showCamera, skipBlinky));
	}
	
	public void ShowThenHideTheCamera(float duration)
	{
		StartCoroutine(CameraShowThenHide(duration));
	}
	
	public void HideTheBall(float duration, bool showBall = false)
	{
		StartCoroutine(BallHide(duration, showBall));
	}
	
	public void HideThenShowTheBall(float duration)
	{
		// Runs BallShowThenHide: the ball is shown for the duration and then left hidden.
		StartCoroutine(BallShowThenHide(duration));
	}
	
	public void RedrawTheWalls()
	{
		foreach(KeyValuePair<string, AdaptabilityWallTile> kv in mazeWalls)
		{
			MeshRenderer topEdge	= null;
			
			// Uses the child renderer named EdgeTop; if several match, the last one found wins,
			// and a tile without one is left unchanged.
			MeshRenderer[] renderers	= kv.Value.GetComponentsInChildren<MeshRenderer>();
			
			foreach(MeshRenderer rend in renderers)
			{
				if(rend.name == "EdgeTop")
					topEdge	= rend;
			}
			
			// Only Wall and None tiles are changed; any other type leaves its top as it is.
			if(kv.Value.tileData.tileType == AdaptabilityTileType.Wall && topEdge != null)
			{
				topEdge.enabled						= true;
				topEdge.material					= wallTopUpMaterial;
				
				Vector3 topDim						= topEdge.transform.localScale;
				// Only axes shorter than WALLLENGTH are thickened, so a top scaled (10, 100)
				// becomes (60, 100) and keeps its length.
				topDim.x							= topDim.x < WALLLENGTH ? WALLTHICKNESS : topDim.x;
				topDim.y							= topDim.y < WALLLENGTH ? WALLTHICKNESS : topDim.y;
				topEdge.transform.localScale		= topDim;
			}
			else if(kv.Value.tileData.tileType == AdaptabilityTileType.None && topEdge != null)
			{
				topEdge.enabled						= false;
				// A lowered wall gets the material of the floors on either side even though its
				// top renderer is hidden, and its short axes go back to 10.
				topEdge.material					= DetermineWallTopMat(DetermineWallTopType(kv.Value));
				
				Vector3 topDim						= topEdge.transform.localScale;
				topDim.x							= topDim.x < WALLLENGTH ? ORIGNALWALLTHICKNESS : topDim.x;
				topDim.y							= topDim.y < WALLLENGTH ? ORIGNALWALLTHICKNESS : topDim.y;
				topEdge.transform.localScale		= topDim;
			}
		}
		
		foreach(KeyValuePair<string, AdaptabilityWallSpacerTile> kv in wallSpacers)
		{
			MeshRenderer topEdge	= null;
			
			MeshRenderer[] renderers	= kv.Value.GetComponentsInChildren<MeshRenderer>();
			
			foreach(MeshRenderer rend in renderers)
			{
				if(rend.name == "EdgeTop")
					topEdge	= rend;
			}
			
			if(kv.Value.tileData.tileType == AdaptabilityTileType.Wall && topEdge != null)
			{
				topEdge.enabled						= true;
				// Spacers are square, so both axes are set outright: 52 when raised, and 1 with
				// the fairway material when lowered.
				topEdge.material					= wallSpacerMaterial;
				
				Vector3 topDim						= topEdge.transform.localScale;
				topDim.x							= SPACERDIM;
				topDim.y							= SPACERDIM;
				topEdge.transform.localScale		= topDim;
			}
			else if(kv.Value.tileData.tileType == AdaptabilityTileType.None && topEdge != null)
			{
				topEdge.enabled						= false;
				topEdge.material					= wallTopFairwayMaterial;
				
				Vector3 topDim						= topEdge.transform.localScale;
				topDim.x							= SPACERDOWNDIM;
				topDim.y							= SPACERDOWNDIM;
				topEdge.transform.localScale		= topDim;
			}
		}
	}

	//--//
	//Material Functions
	private AdaptabilityTileType DetermineWallTopType(AdaptabilityWallTile wall)
	{
		// Reads the two floors across a horizontal wall (y+1 and y-1) or a vertical one (x+1 and
		// x-1); a missing floor leaves its type Invalid.
		AdaptabilityTileType type1	= AdaptabilityTileType.Invalid;
		AdaptabilityTileType type2	= AdaptabilityTileType.Invalid;
		AdaptabilityTileType tileType	= AdaptabilityTileType.Invalid;
		
		AdaptabilityFloorTile tile1	= manager.mazeManager.GetFloorTile(wall.position.x, wall.position.y + 1);
		AdaptabilityFloorTile tile2	= manager.mazeManager.GetFloorTile(wall.position.x, wall.position.y - 1);
		AdaptabilityFloorTile tile3	= manager.mazeManager.GetFloorTile(wall.position.x + 1, wall.position.y);
		AdaptabilityFloorTile tile4	= manager.mazeManager.GetFloorTile(wall.position.x - 1, wall.position.y);
		
		if(!wall.isVertical)
		{
			if(tile1 != null)
				type1	= tile1.tileData.tileType;
				
			if(tile2 != null)
				type2	= tile2.tileData.tileType;
		}
		else
		{
			if(tile3 != null)
				type1	= tile3.tileData.tileType;
				
			if(tile4 != null)
				type2	= tile4.tileData.tileType;
		}
		
		// Equal valid types win. Otherwise type1 is used when it is Green, Fairway or Rough, else
		// type2 if valid. Sand above and Green below gives Green; Green above and Water below
		// gives Green; both missing gives Invalid.
		if(type1 == type2 && type1 != AdaptabilityTileType.Invalid)
		{
			tileType	= type1;
		}
		else if(type1 == AdaptabilityTileType.Green  || 
				type1 == AdaptabilityTileType.Fairway|| 
				type1 == AdaptabilityTileType.Rough)
		{
			if(type1 != AdaptabilityTileType.Invalid)
				tileType	= type1;
			else if(type2 != AdaptabilityTileType.Invalid)
				tileType	= type2;
		}
		else
		{
			if(type2 != AdaptabilityTileType.Invalid)
				tileType	= type2;
		}
		
		return tileType;
	}
	private Material DetermineWallTopMat(AdaptabilityTileType tileType)
	{
		Material mat	= null;
		
		// Types without a case, such as Invalid, Wall or None, leave the material null.
		switch(tileType)
		{
		case AdaptabilityTileType.Green:
			mat	= wallTopGreenMaterial;
			break;
		case AdaptabilityTileType.Fairway:
			mat	= wallTopFairwayMaterial;
			break;
		case AdaptabilityTileType.Rough:
			mat	= wallTopRoughMaterial;
			break;
		case AdaptabilityTileType.Sand:
			mat	= wallTopSandMaterial;
			break;
		case AdaptabilityTileType.Water:
			mat	= wallTopWaterMaterial;
			break;
		}
		
		return mat;
	}
}
