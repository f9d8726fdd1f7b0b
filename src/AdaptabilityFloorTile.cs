/*
 * Drives how one maze floor tile looks. Refresh reads the tile's data (type, facing, siding and
 * bonus), turns on the child objects for that type, and rotates the chosen overlay to match the
 * facing. OnDrawGizmos draws coloured spheres and lines so designers can see which obstructions
 * and distractions the tile holds at the manager's current difficulty, and which tile each
 * obstruction targets. At runtime, SetSprinkler plays the sprinkler's appear and disappear clips
 * in a coroutine. SetBonus shows the bonus amount, or marks the bonus as played when hiding it.
 * RotateHole and RotateBonus add to stored yaw angles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Lets the component's Unity callbacks also run while the scene is being edited, not only in play
/// mode.
/// </summary>
[ExecuteInEditMode]
public class AdaptabilityFloorTile : AdaptabilityTile
{
	/*				Public Members					*/
	public GameObject Fairway;
	public GameObject Green;
	public GameObject HoleParent;
	public GameObject Rough;
	
	/// <summary>
	/// Parent of the sand variants. Refresh switches off each of its children except one named
	/// "Fairway" before enabling the overlay for the current siding.
	/// </summary>
	public GameObject SandParent;
	public GameObject SandNone;
	public GameObject SandSingle;
	public GameObject SandCorner;
	public GameObject SandStraight;
	public GameObject SandTriple;
	public GameObject SandAll;
	
	/// <summary>
	/// TeeBoxDirection becomes the overlay for tee box tiles, so Refresh rotates it to the tile's
	/// facing.
	/// </summary>
	public GameObject TeeBoxParent;
	public GameObject TeeBoxDirection;
	
	/// <summary>
	/// Same layout as the sand objects. Refresh clears these children the same way before picking
	/// one water overlay.
	/// </summary>
	public GameObject WaterParent;
	public GameObject WaterNone;
	public GameObject WaterSingle;
	public GameObject WaterCorner;
	public GameObject WaterStraight;
	public GameObject WaterTriple;
	public GameObject WaterAll;
	
	/// <summary>
	/// ShowSprinkler expects this object to have an Animation holding the appear and disappear
	/// clips it plays by name.
	/// </summary>
	public GameObject Sprinkler;
	public GameObject Bonus;
	public TextMesh BonusText;

	/// <summary>
	/// Assigned in Refresh for sand, water and tee box tiles, then activated there and turned to
	/// overlayRotation.
	/// </summary>
	internal Transform currentFloorTileOverlay;
	/// <summary>
	/// X is always 90, and Y is one of 0, 90, 180 or 270, chosen from the facing in Refresh. If the
	/// facing matches no case, the earlier value is kept.
	/// </summary>
	private Vector3 overlayRotation;
	/// <summary>
	/// Running yaw totals. Each Rotate call adds to them, so the arguments are relative turns, not
	/// absolute angles.
	/// </summary>
	private float bonusYRotation, holeYRotation;
	
	/*				Private Methods					*/
	private void OnDrawGizmos()
	{		
		// return if the tile doesn't have a manager
		if(manager == null)
			return;		
		
		// debug obstructions and distractions for game designers
		if(tileData.ContainsObstruction(manager.currentDifficulty))
		{
			// newPosition is shared across the loop. The first puck moves it 25 in -x and 25 in
			// +z, and each later puck moves it 5 more in +z. With two pucks the spheres land at
			// (x-25, z+25) and (x-25, z+30). A sprinkler listed after a puck is drawn at the
			// shifted spot.
			Vector3 newPosition = transform.position;
			int obstructionCount = 0;
			List<AdaptabilityObstruction> obstructions = new List<AdaptabilityObstruction>();
			
			// Only the list for the current difficulty is drawn. A level with no case here leaves
			// the list empty, so nothing is drawn.
			switch(manager.currentDifficulty)
			{
				case AdaptabilityDifficultyLevel.Low:
					obstructions.AddRange(tileData.lowObstructions);
					break;
				
				case AdaptabilityDifficultyLevel.Medium:
					obstructions.AddRange(tileData.mediumObstructions);
					break;
				
				case AdaptabilityDifficultyLevel.High:
					obstructions.AddRange(tileData.highObstructions);
					break;
			}
					
			foreach(AdaptabilityObstruction entry in obstructions)
			{
				if(entry.obstructionType == AdaptabilityObstructionType.Sprinkler)
				{
					Gizmos.color = Color.red;
					Gizmos.DrawSphere(newPosition, 15.0f);
					
					// draw a magenta line and destination to show which tile the obstruction will toggle
					AdaptabilityTile tile = adaptMazeManager.GetTile(entry.endPoint.point);
					if(tile != null)
					{
						if(entry.endPoint.point.x != 0 || entry.endPoint.point.y != 0)
						{
							Vector3 lineEnd = tile.gameObject.transform.position;
							Gizmos.DrawLine(newPosition, lineEnd);
							Gizmos.color =  Color.magenta;
							Gizmos.DrawSphere(lineEnd, 12.0f);
						}
					}
						
				}
				else if(entry.obstructionType == AdaptabilityObstructionType.Puck)
				{
					// Counts pucks only, so sprinklers don't change where the next puck sphere
					// goes.
					obstructionCount++;
					if(obstructionCount == 1)
					{
						newPosition.x -= 25.0f;
						newPosition.z += 25.0f;
					}
					else
					{
						newPosition.z += 5.0f;
					}
					Gizmos.color = Color.green;
					Gizmos.DrawSphere(newPosition, 15.0f);
					
					// draw a green line and destination to show which tile the obstruction will toggle
					AdaptabilityTile tile = adaptMazeManager.GetTile(entry.endPoint.point);
					if(tile != null)
					{
						if(entry.endPoint.point.x != 0 || entry.endPoint.point.y != 0)
						{
							Vector3 lineEnd = tile.gameObject.transform.position;
							Gizmos.DrawLine(newPosition, lineEnd);
							Gizmos.color = new Color(0f, 0.78f, 0f);
							Gizmos.DrawSphere(lineEnd, 12.0f);
						}
					}
				}
			}
		}
		
		if(tileData.ContainsDistraction(manager.currentDifficulty))
		{
			List<AdaptabilityDistraction> distractions = new List<AdaptabilityDistraction>();
			
			if(manager != null)
			{
				switch(manager.currentDifficulty)
				{
					case AdaptabilityDifficultyLevel.Low:
						distractions.AddRange(tileData.lowDistractions);
						break;
					
					case AdaptabilityDifficultyLevel.Medium:
						distractions.AddRange(tileData.mediumDistractions);
						break;
					
					case AdaptabilityDifficultyLevel.High:
						distractions.AddRange(tileData.highDistractions);
						break;
				}	
			}
			
			foreach(AdaptabilityDistraction entry in distractions)
			{
				
				// Every distraction is drawn at the same spot, 25 in +x and 25 in -z, so several
				// distractions on one tile overlap.
				Vector3 newPosition = transform.position;
				newPosition.x += 25.0f;
				newPosition.z -= 25.0f;
				if(entry.distractionType == AdaptabilityDistractionType.MapZoom)
				{
					Gizmos.color = new Color(0.078f, 0f, 0.578f);
				}
				else if(entry.distractionType == AdaptabilityDistractionType.MapRotate)
				{
					Gizmos.color =  new Color(0f, 0.965f, 1f);
				}
				else
				{
					Gizmos.color = new Color(0f, 0f, 1f);
				}
				Gizmos.DrawSphere(newPosition, 15.0f);
			}
		}
	}	

	public void Flash()
	{
	}	
	
	// sprinkler obstruction
	public void SetSprinkler(bool turnOn)
	{		
		// Returns at once; the show and hide sequence plays out over later frames.
		StartCoroutine(ShowSprinkler(turnOn));
	}
	
	private IEnumerator ShowSprinkler(bool turnOn)
	{
		// Turning on plays the appear clip and waits for it to end, holds for one second, then
		// plays the disappear clip and deactivates the object. The sprinkler therefore shows for
		// both clip lengths plus a second and hides itself.
		if(turnOn)
		{
			Sprinkler.SetActive(true);
			Sprinkler.animation.Play("AdaptabilitySprinklerAppear");
			while(Sprinkler.animation.isPlaying)
			{
				yield return null;
			}
			
			//set it on for a bit
			yield return new WaitForSeconds(1.0f);	
			
			//turn it off
			Sprinkler.animation.Play("AdaptabilitySprinklerDisappear");
			// The one-second hold above uses scaled time, so it doesn't advance while
			// Time.timeScale is 0.
			while(Sprinkler.animation.isPlaying)
			{
				yield return null;
			}
			Sprinkler.SetActive(false);
		}
		else
		{
			// Turning off skips the appear and hold steps and only plays the disappear clip before
			// deactivating.
			Sprinkler.animation.Play("AdaptabilitySprinklerDisappear");
			while(Sprinkler.animation.isPlaying)
			{
				yield return null;
			}
			Sprinkler.SetActive(false);
		}
		
		yield return null;
	}
		
	// bonus text
	public void SetBonus(bool turnOn)
	{
		// With true, this calls SetBonusAmount on the data and shows the resulting bonusAmount.
		// With false, it marks the bonus as played. Refresh passes bonus && !bonusHasPlayed, so
		// after any call with false, later refreshes keep the bonus hidden. Each refresh of an
		// unplayed bonus tile calls SetBonusAmount again.
		Bonus.SetActive(turnOn);
		
		if(turnOn)
		{
			tileData.SetBonusAmount();
			BonusText.text = tileData.bonusAmount.ToString();
		}
		else
		{
			tileData.bonusHasPlayed = true;
		}
	}
	
	public void RotateHole(float newYRotation)
	{
		// Accumulates, so two calls of 90 leave the hole at a yaw of 180.
		holeYRotation += newYRotation;
		HoleParent.transform.localEulerAngles = new Vector3(0.0f, holeYRotation, 0.0f);
	}
	public void RotateBonus(float newYRotation)
	{
		bonusYRotation += newYRotation;
		// X stays at 90 while Y accumulates, so the text turns only about the vertical axis. Calls
		// of 90 and then -90 bring it back to 0.
		BonusText.transform.localEulerAngles = new Vector3(90.0f, bonusYRotation, 0.0f);
	}
	
	private IEnumerator ShowBonus(bool turnOn)
	{
		if(turnOn)
		{
			Bonus.SetActive(turnOn);
		}
		else
		{
			Bonus.animation.Play("AdaptabilitySprinklerDisappear");
			while(Bonus.animation.isPlaying)
			{
				yield return null;
			}
			Bonus.SetActive(turnOn);
		}
		
		yield return null;
	}
	
	/*				Public Methods					*/
	public override void Refresh()
	{
		// overriden base class refresh
		base.Refresh();
		
		//set the overlay and rotation
		switch(tileData.tileFacing)
		{
			// Each diagonal facing is grouped with the cardinal facing one step clockwise from it.
			// For example, SouthEast shares South's 0 degrees.
			case AdaptabilityTileFacing.South:
			case AdaptabilityTileFacing.SouthEast:
				overlayRotation = new Vector3(90.0f, 0.0f, 0.0f);
				break;
			
			case AdaptabilityTileFacing.West:
			case AdaptabilityTileFacing.SouthWest:
				overlayRotation = new Vector3(90.0f, 90.0f, 0.0f);
				break;
				
			case AdaptabilityTileFacing.North:
			case AdaptabilityTileFacing.NorthWest:
				overlayRotation = new Vector3(90.0f, 180.0f, 0.0f);
				break;
			
			case AdaptabilityTileFacing.East:
			case AdaptabilityTileFacing.NorthEast:
				overlayRotation = new Vector3(90.0f, 270.0f, 0.0f);
				break;
		}
		
		// set the tile type
		switch(tileData.tileType)
		{
			// These types need no overlay here. Their single object is toggled by the SetActive
			// calls after the switch.
			case AdaptabilityTileType.Fairway:
				break;
			
			case AdaptabilityTileType.Green:
				break;
				
			case AdaptabilityTileType.Hole:
				break;
			
			case AdaptabilityTileType.Rough:
				break;
			
			case AdaptabilityTileType.Sand:
				
				// deactivate all the colored tiles
				foreach(Transform child in SandParent.transform)
				{
					// Leaves on only a child named "Fairway", which clears the overlay from an
					// earlier siding before the new one is enabled.
					child.gameObject.SetActive(child.name == "Fairway");
				}

				//set the overlay based on siding
				switch(tileData.tileSiding)
				{
					case AdaptabilityTileSiding.None:
						currentFloorTileOverlay = SandNone.transform;
						break;

					case AdaptabilityTileSiding.Single:
						currentFloorTileOverlay = SandSingle.transform;
						break;
	
					case AdaptabilityTileSiding.Corner:
						currentFloorTileOverlay = SandCorner.transform;
						break;
				
					case AdaptabilityTileSiding.Straight:
						currentFloorTileOverlay = SandStraight.transform;
						break;
				
					case AdaptabilityTileSiding.Triple:
						currentFloorTileOverlay = SandTriple.transform;
						break;
			
					case AdaptabilityTileSiding.All:
						currentFloorTileOverlay = SandAll.transform;
						break;
				}
				break;
			
			case AdaptabilityTileType.TeeBox:
				currentFloorTileOverlay = TeeBoxDirection.transform;
				break;
			
			case AdaptabilityTileType.Water:
				// deactivate all the colored tiles
				foreach(Transform child in WaterParent.transform)
				{
					child.gameObject.SetActive(child.name == "Fairway");
				}

				//set the overlay based on siding
				switch(tileData.tileSiding)
				{
					case AdaptabilityTileSiding.None:
						currentFloorTileOverlay = WaterNone.transform;
						break;

					case AdaptabilityTileSiding.Single:
						currentFloorTileOverlay = WaterSingle.transform;
						break;
	
					case AdaptabilityTileSiding.Corner:
						currentFloorTileOverlay = WaterCorner.transform;
						break;
				
					case AdaptabilityTileSiding.Straight:
						currentFloorTileOverlay = WaterStraight.transform;
						break;
				
					case AdaptabilityTileSiding.Triple:
						currentFloorTileOverlay = WaterTriple.transform;
						break;
			
					case AdaptabilityTileSiding.All:
						currentFloorTileOverlay = WaterAll.transform;
						break;
				}
				break;
		}//end switch
		
		// position the overlay and rotatio
		if(currentFloorTileOverlay != null)
		{
			currentFloorTileOverlay.gameObject.SetActive(true);				
			currentFloorTileOverlay.localEulerAngles = overlayRotation;		
		}
		
		// set active based on tileType
		Fairway.SetActive(tileData.tileType == AdaptabilityTileType.Fairway);
		Green.SetActive(tileData.tileType == AdaptabilityTileType.Green);
		HoleParent.SetActive(tileData.tileType == AdaptabilityTileType.Hole);
		Rough.SetActive(tileData.tileType == AdaptabilityTileType.Rough);
		SandParent.SetActive(tileData.tileType == AdaptabilityTileType.Sand);
		TeeBoxParent.SetActive(tileData.tileType == AdaptabilityTileType.TeeBox);
		WaterParent.SetActive(tileData.tileType == AdaptabilityTileType.Water);	
		SetBonus(tileData.bonus && !tileData.bonusHasPlayed);
	}
}
