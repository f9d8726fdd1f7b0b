/*
 * Holds the authored settings for one maze tile: its type, start direction, siding, facing, a
 * bonus range, and per-difficulty lists of obstructions and distractions. Only the low lists are
 * public and serialized. The medium and high lists are internal, so Unity does not save them, and
 * they start null. Lookups choose the list for a difficulty, then filter its entries by the
 * direction the tile is entered from and by their one-shot state.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AdaptabilityTileData
{
	public AdaptabilityTileType tileType					= AdaptabilityTileType.Invalid;
	public CardinalDirection startDirection					= CardinalDirection.Invalid;
	public AdaptabilityTileSiding tileSiding				= AdaptabilityTileSiding.None;
	public AdaptabilityTileFacing tileFacing				= AdaptabilityTileFacing.North;
	public bool tileSFOverride								= false;
	
	public List<AdaptabilityObstruction> lowObstructions	= null;
	public List<AdaptabilityDistraction> lowDistractions	= null;
	
	internal List<AdaptabilityObstruction> mediumObstructions	= null;
	internal List<AdaptabilityDistraction> mediumDistractions	= null;
	internal List<AdaptabilityObstruction> highObstructions		= null;
	internal List<AdaptabilityDistraction> highDistractions		= null;
	
	/// <summary>
	/// NonSerialized, so Unity never saves this flag with the tile; it begins false.
	/// </summary>
	[System.NonSerialized]
	internal bool bonusHasPlayed							= false;
	public bool bonus										= false;
	public int bonusMin										= 0;
	public int bonusMax										= 0;
	internal int bonusAmount								= 0;
	
	private bool bonusHasBeenSet							= false;
	
	//--//
	//Give Bonus
	public void SetBonusAmount()
	{
		// Rolls only once per instance, and later calls keep the first amount. Integer
		// Random.Range excludes its top, so the +1 makes bonusMax reachable: min 2 and max 5 give
		// 2, 3, 4 or 5.
		if(!bonusHasBeenSet)
		{
			bonusHasBeenSet	= true;
			bonusAmount		= Random.Range(bonusMin, bonusMax + 1);
		}
	}

	//--//
	//Reset Function
	public void SetHasPlayed(bool hasPlayed)
	{
		// Clears the played flag on every low-level distraction and obstruction so one-shot
		// entries can trigger again; the medium and high lists are not touched.
		foreach(AdaptabilityDistraction d in lowDistractions)
		{
			d.hasPlayed					= false;
		}
		
		foreach(AdaptabilityObstruction o in lowObstructions)
		{
			o.hasPlayed					= false;
		}
	}
	
	//--//
	//Collision Functions
	public bool ContainsObstruction(AdaptabilityDifficultyLevel difficultyLevel, AdaptabilityObstructionType newObstructionType)
	{
		// Copies the chosen level's list into a new one; a level with no case leaves it empty, so
		// the result is false. The scan stops at the first entry of the requested type.
		List<AdaptabilityObstruction> obstructions	= new List<AdaptabilityObstruction>();
		bool obstructionExists						= false;
		
		switch(difficultyLevel)
		{
		case AdaptabilityDifficultyLevel.Low:
			obstructions.AddRange(lowObstructions);
			break;
		case AdaptabilityDifficultyLevel.Medium:
			obstructions.AddRange(mediumObstructions);
			break;
		case AdaptabilityDifficultyLevel.High:
			obstructions.AddRange(highObstructions);
			break;
		}

		if(obstructions != null)
		{
			for(int i = 0; i < obstructions.Count; i++)
			{
				if(obstructions[i].obstructionType == newObstructionType)
				{
					obstructionExists	= true;
					break;
				}
			}
		}
		
		return obstructionExists;
	}

	public bool ContainsObstruction(AdaptabilityDifficultyLevel difficultyLevel)
	{
		int obstructions	= 0;

		switch(difficultyLevel)
		{
		case AdaptabilityDifficultyLevel.Low:
			obstructions	= lowObstructions.Count;
			break;
		case AdaptabilityDifficultyLevel.Medium:
			obstructions	= mediumObstructions.Count;
			break;
		case AdaptabilityDifficultyLevel.High:
			obstructions	= highObstructions.Count;
			break;
		}
		
		// True when the chosen level's list has at least one entry, whatever its directions or
		// played state.
		return obstructions > 0 ? true : false;
	}

	public bool ContainsDistraction(AdaptabilityDifficultyLevel difficultyLevel)
	{
		int distractions	= 0;
		
		switch(difficultyLevel)
		{
		case AdaptabilityDifficultyLevel.Low:
			distractions	= lowDistractions.Count;
			break;
		case AdaptabilityDifficultyLevel.Medium:
			distractions	= mediumDistractions.Count;
			break;
		case AdaptabilityDifficultyLevel.High:
			distractions	= highDistractions.Count;
			break;
		}
		
		return distractions > 0 ? true : false;
	}
	
	public AdaptabilityObstruction GetObstruction(AdaptabilityDifficultyLevel difficultyLevel, CardinalDirection enterDirection)
	{
		List<AdaptabilityObstruction> obstructions	= new List<AdaptabilityObstruction>();
		AdaptabilityObstruction obs					= null;
		
		switch(difficultyLevel)
		{
		case AdaptabilityDifficultyLevel.Low:
			// Takes the level's list itself rather than a copy, so the returned entry is the
			// stored object and setting its hasPlayed changes this tile's data.
			obstructions	= lowObstructions;
			break;
		case AdaptabilityDifficultyLevel.Medium:
			obstructions	= mediumObstructions;
			break;
		case AdaptabilityDifficultyLevel.High:
			obstructions	= highObstructions;
			break;
		}
		
		if(obstructions.Count > 0)
		{
			for(int i = 0; i < obstructions.Count; i++)
			{
				if(obstructions[i].EnterDirectionCheck(enterDirection))
				{
					// The first matching entry that is either repeatable or a one-shot that has
					// not played yet is taken.
					if((!obstructions[i].oneShot) || (obstructions[i].oneShot && !obstructions[i].hasPlayed))
					{
						obs	= obstructions[i];
						break;
					}
				}
			}
		}
		
		// Null when no entry matches the entry direction or every match is a one-shot that has
		// already played.
		return obs;
	}
	
	public List<AdaptabilityDistraction> GetDistractions(AdaptabilityDifficultyLevel difficultyLevel, CardinalDirection enterDirection)
	{
		List<AdaptabilityDistraction> distractions	= new List<AdaptabilityDistraction>();
		List<AdaptabilityDistraction> dist			= new List<AdaptabilityDistraction>();
		
		switch(difficultyLevel)
		{
		case AdaptabilityDifficultyLevel.Low:
			distractions	= lowDistractions;
			break;
		case AdaptabilityDifficultyLevel.Medium:
			distractions	= mediumDistractions;
			break;
		case AdaptabilityDifficultyLevel.High:
			distractions	= highDistractions;
			break;
		}
		
		if(distractions.Count > 0)
		{
			for(int i = 0; i < distractions.Count; i++)
			{
				if(distractions[i].EnterDirectionCheck(enterDirection))
				{
					if(!distractions[i].oneShot || (distractions[i].oneShot && !distractions[i].hasPlayed))
					{
						// Unlike GetObstruction, this collects every usable match into a new list,
						// in list order; an empty list means none apply.
						dist.Add(distractions[i]);
					}
				}
			}
		}
		
		return dist;
	}
}
