/*
 * Renders one maze tile that picks its wall piece shape (siding) and rotation (facing) from which
 * of its four neighbours share its tile type. Update, which also runs in the editor, compares
 * tileData against a snapshot of what was last displayed. On any change or a forced refresh it
 * recomputes siding and facing through GetTileSiding and then GetTileFacing, flags the neighbours
 * to refresh, calls the overridable Refresh and retakes the snapshot. GetTileSiding looks the
 * neighbours up through the maze manager and stores them in fields that GetTileFacing and Update
 * then read, so it must run first. Siding and facing edited by hand while the type is unchanged
 * are kept through tileSFOverride.
 */
using UnityEngine;
using System;
[ExecuteInEditMode]
public class AdaptabilityTile : MonoBehaviour {

	/// <summary>
	/// Source of neighbour tiles and the start direction; Update finds one in the scene when unset,
	/// and without it both lookups return Invalid.
	/// </summary>
	public AdaptabilityMazeManager adaptMazeManager;
	/// <summary>
	/// Supplies currentDifficulty for the sprinkler check; Update finds one in the scene when
	/// unset.
	/// </summary>
	internal AdaptabilityGameManager manager;

	/// <summary>
	/// Snapshot of the obstruction and bonus state last displayed, compared on each Update.
	/// </summary>
	private bool oldContainsSprinkler;
	private bool oldContainsBonus;

	/// <summary>
	/// Flag Update to refresh tile - used when billboarding other tiles
	/// </summary>
	private bool forceRefresh = false;

	public AdaptabilityTileData tileData;

	/// <summary>
	/// how this tile is currently displaying itself
	/// </summary>
	private AdaptabilityTileType oldTileType;
	/// <summary>
	/// how this tile is currently displaying itself
	/// </summary>
	private AdaptabilityTileFacing oldTileFacing;
	/// <summary>
	/// how this tile is currently displaying itself
	/// </summary>
	private AdaptabilityTileSiding oldTileSiding;

	/// <summary>
	/// Grid coordinates; neighbouring tiles sit two cells away on each axis, and the odd cells
	/// between them are where AdaptabilityWallTile computes its spacer coordinates.
	/// </summary>
	public Point position;
	public float width;
	public float length;

	/// <summary>
	/// Neighbours cached by GetTileSiding; null where the maze manager returns no tile, and only as
	/// current as the last GetTileSiding call.
	/// </summary>
	private AdaptabilityTile northTile;
	private AdaptabilityTile eastTile;
	private AdaptabilityTile southTile;
	private AdaptabilityTile westTile;

	internal Transform tileTransform;

	/// <summary>
	/// Caches the transform; subclasses can extend this.
	/// </summary>
	public virtual void Init()
	{
		tileTransform = this.transform;
	}

	/// <summary>
	/// Hook for subclasses to redraw after a change; Update calls it before retaking the snapshot.
	/// </summary>
	public virtual void Refresh()
	{

	}

	/// <summary>
	/// Counts the four neighbours of the same type and maps the count to a piece: 0 None, 1 Single,
	/// 3 Triple, 4 All. With 2, an opposite pair gives Straight and an adjacent pair gives Corner,
	/// so north plus south is Straight while north plus east is Corner.
	/// </summary>
	private AdaptabilityTileSiding GetTileSiding(AdaptabilityTileType tileType)
	{
		AdaptabilityTileSiding retval = AdaptabilityTileSiding.Invalid;

        if ( adaptMazeManager == null )
        {
            return retval;
        }

		//check adjacent tiles
		//number of same adjacent tiles determines base piece type  (AdaptabilityTileSiding)
		int neighborCount = 0;
		// Offsets of two skip the in-between cells; the results stay in fields for GetTileFacing
		// and Update.
		northTile = adaptMazeManager.GetTile(position.x, position.y + 2);
		eastTile = adaptMazeManager.GetTile(position.x + 2, position.y);
		southTile = adaptMazeManager.GetTile(position.x, position.y - 2);
		westTile = adaptMazeManager.GetTile(position.x - 2, position.y);

		bool northMatches = false;
		bool eastMatches = false;
		bool southMatches = false;
		bool westMatches = false;

		if (northTile != null)
		{
			northMatches = northTile.tileData.tileType == tileType;
		}
		if (eastTile != null)
		{
			eastMatches = eastTile.tileData.tileType == tileType;
		}
		if (southTile != null)
		{
			southMatches = southTile.tileData.tileType == tileType;
		}
		if (westTile != null)
		{
			westMatches = westTile.tileData.tileType == tileType;
		}

		neighborCount += (northMatches) ? 1 : 0;
		neighborCount += (eastMatches) ? 1 : 0;
		neighborCount += (southMatches) ? 1 : 0;
		neighborCount += (westMatches) ? 1 : 0;

		switch (neighborCount)
		{
		case 0:
			retval = AdaptabilityTileSiding.None;
			break;
		case 1:
			retval = AdaptabilityTileSiding.Single;
			break;
		case 2:
			if ((northMatches && southMatches) || (eastMatches && westMatches))
			{
				retval = AdaptabilityTileSiding.Straight;
			}else
			{
				retval = AdaptabilityTileSiding.Corner;
			}
			break;
		case 3:
			retval = AdaptabilityTileSiding.Triple;
			break;
		case 4:
			retval = AdaptabilityTileSiding.All;
			break;
		}

		return retval;
	}

	/// <summary>
	/// Turns the siding into a rotation using the neighbours cached by the last GetTileSiding call,
	/// so that call must come first.
	/// </summary>
	private AdaptabilityTileFacing GetTileFacing(AdaptabilityTileType tileType, AdaptabilityTileSiding tileSiding)
	{
		AdaptabilityTileFacing retval = AdaptabilityTileFacing.Invalid;

        if ( adaptMazeManager == null )
        {
            return retval;
        }

		//check adjacent tiles				
		bool northMatches = false;
		bool eastMatches = false;
		bool southMatches = false;
		bool westMatches = false;
		
		if (northTile != null)
		{
			northMatches = northTile.tileData.tileType == tileType;
		}
		if (eastTile != null)
		{
			eastMatches = eastTile.tileData.tileType == tileType;
		}
		if (southTile != null)
		{
			southMatches = southTile.tileData.tileType == tileType;
		}
		if (westTile != null)
		{
			westMatches = westTile.tileData.tileType == tileType;
		}

		//facing must be based upon siding and matching neighbors		
		switch(tileSiding)
		{
		case AdaptabilityTileSiding.None:
		case AdaptabilityTileSiding.All:
			retval = AdaptabilityTileFacing.North;			
			break;
		// Faces the first matching neighbour, checked in the order north, east, south, west.
		case AdaptabilityTileSiding.Single:
			if (northMatches)
			{
				retval = AdaptabilityTileFacing.North;
			}else if (eastMatches)
			{
				retval = AdaptabilityTileFacing.East;
			}else if (southMatches)
			{
				retval = AdaptabilityTileFacing.South;
			}else if (westMatches)
			{
				retval = AdaptabilityTileFacing.West;
			}
			break;
		// East for an east-west run, North otherwise.
		case AdaptabilityTileSiding.Straight:              
			retval = eastMatches ? AdaptabilityTileFacing.East : AdaptabilityTileFacing.North;
			break;
		case AdaptabilityTileSiding.Corner:
			retval = northMatches ? AdaptabilityTileFacing.North : AdaptabilityTileFacing.South;
			// Combines a vertical and a horizontal direction with bitwise OR, so matches to the
			// north and west give North | West.
			retval |= eastMatches ? AdaptabilityTileFacing.East : AdaptabilityTileFacing.West;
			break;
		// Faces the one side that does not match; if no single side is missing, the value stays
		// Invalid.
		case AdaptabilityTileSiding.Triple:
			//3 tiles determines the facing based upon which neighbor doesn't match
			if (!northMatches && eastMatches && southMatches && westMatches)
			{
				retval = AdaptabilityTileFacing.North;
			}else if (northMatches && !eastMatches && southMatches && westMatches)
			{
                retval = AdaptabilityTileFacing.East;
			}else if (northMatches && eastMatches && !southMatches && westMatches)
			{
                retval = AdaptabilityTileFacing.South;
			}else if (northMatches && eastMatches && southMatches && !westMatches)
			{
                retval = AdaptabilityTileFacing.West;
			}
			break;		
		
		}

		//special case for teebox
		if ( tileType == AdaptabilityTileType.TeeBox )
		{
			// Tee boxes ignore their neighbours and face the start direction of the current
			// start/end pair; any other direction keeps the neighbour-based facing.
			switch( adaptMazeManager.GetStartEndPair().startDirectionalPoint.direction )
			{
			 case CardinalDirection.North:
				retval = AdaptabilityTileFacing.North;
				break;
			case CardinalDirection.East:
				retval = AdaptabilityTileFacing.East;
				break;
			case CardinalDirection.South:
				retval = AdaptabilityTileFacing.South;
				break;
			case CardinalDirection.West:
				retval = AdaptabilityTileFacing.West;
				break;
			default:
				break;
			}
		}

		return retval;
	}

	//update all tile type visqualizations based upon this tile type and possibly adjacent tiles
	void Update()
	{
		//safety in case we came in in the editor
		if (manager == null)
		{
			// Update also runs in the editor, where these references may not have been set.
			manager = GameObject.FindObjectOfType(typeof(AdaptabilityGameManager)) as AdaptabilityGameManager;
		}

		//safety in case we came in in the editor
		if (adaptMazeManager == null)
		{
			adaptMazeManager = GameObject.FindObjectOfType(typeof(AdaptabilityMazeManager)) as AdaptabilityMazeManager;
		}

		// Any difference from the snapshot of the last display, or a refresh flagged by a
		// neighbour, triggers recomputation.
		if ((tileData.tileType != oldTileType) ||
			(tileData.tileSiding != oldTileSiding) ||
			(tileData.tileFacing != oldTileFacing) ||
			(tileData.ContainsObstruction(manager.currentDifficulty, AdaptabilityObstructionType.Sprinkler) != oldContainsSprinkler) ||
			(tileData.bonus != oldContainsBonus) ||
			(forceRefresh))
		{
			//if maze just loaded (happens after full build cycle)
			if (adaptMazeManager.justLoaded)
			{
				// After a load, siding and facing are recomputed for every changed tile except
				// those marked as hand-set.
				if (!tileData.tileSFOverride)
				{					
					tileData.tileSiding = GetTileSiding(tileData.tileType);
						tileData.tileFacing = GetTileFacing(tileData.tileType, tileData.tileSiding);
						oldTileSiding = tileData.tileSiding;
						oldTileFacing = tileData.tileFacing;
				}//else already overriden do nothing
			}else
			{ //MazeManager is actively building and changing tiles					
				
				// While building, siding and facing follow the type only when the type itself
				// changed and no override is set.
				if ( ( tileData.tileType != oldTileType ) && ( ( !tileData.tileSFOverride ) ) )
				{	
						tileData.tileSiding = GetTileSiding(tileData.tileType);
						tileData.tileFacing = GetTileFacing(tileData.tileType, tileData.tileSiding);
						oldTileSiding = tileData.tileSiding;
						oldTileFacing = tileData.tileFacing;
					
				}

				// Same type but a different siding or facing means they were edited directly, so
				// they are marked as overridden and are no longer recomputed.
				if (tileData.tileType == oldTileType)
				{					
						//detect user override										 			
						if ((tileData.tileSiding != oldTileSiding) || 
							(tileData.tileFacing != oldTileFacing))
						{
							tileData.tileSFOverride = true;
						}												
				}
			}
			
			//need to notify other billboarded tiles to update
			if (northTile != null)
			{
				// Neighbours redraw on their next Update, since this tile's type can change their
				// siding and facing; these fields hold whatever the last GetTileSiding call
				// cached.
				northTile.forceRefresh = true;
			}

			if (eastTile != null)
			{
				eastTile.forceRefresh = true;
			}

			if (southTile != null)
			{
				southTile.forceRefresh = true;
			}

			if (westTile != null)
			{
				westTile.forceRefresh = true;
			}
			
			// Refresh first, then retake the snapshot so the next Update reacts only to later
			// changes.
			Refresh();
			oldTileType = tileData.tileType;
			oldTileSiding = tileData.tileSiding;
			oldTileFacing = tileData.tileFacing;			
			oldContainsSprinkler = tileData.ContainsObstruction(manager.currentDifficulty, AdaptabilityObstructionType.Sprinkler);
			oldContainsBonus = tileData.bonus;
			forceRefresh = false;
		}		
	}
}
