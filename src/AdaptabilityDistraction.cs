/*
 * Describes one distraction set on a tile. It holds its kind, the entry directions that trigger
 * it, a duration, a rotation, and a one-shot flag with a played marker. Tile lookups read that
 * flag and marker to skip spent entries.
 */
using UnityEngine;

[System.Serializable]
public class AdaptabilityDistraction
{
	public AdaptabilityDistractionType distractionType;
	
	public bool enterNorth								= false;
	public bool enterSouth								= false;
	public bool enterEast								= false;
	public bool enterWest								= false;
	public float duration								= 0.0f;
	public float rotation								= 0.0f;
	public bool oneShot									= false;
	private bool _hasPlayed								= false;
	public bool hasPlayed
	{
		get{ return _hasPlayed; }
		set{ _hasPlayed = value; }
	}
	
	//--//
	//Helper Functions
	public bool EnterDirectionCheck(CardinalDirection enterDir)
	{
		// Maps an entry direction to its flag; a direction with no case, such as Invalid, returns
		// false.
		bool isEnteredDirection	= false;
		
		switch(enterDir)
		{
		case CardinalDirection.North:
			isEnteredDirection	= enterNorth;
			break;
		case CardinalDirection.South:
			isEnteredDirection	= enterSouth;
			break;
		case CardinalDirection.East:
			isEnteredDirection	= enterEast;
			break;
		case CardinalDirection.West:
			isEnteredDirection	= enterWest;
			break;
		}
		
		return isEnteredDirection;
	}
}
