using UnityEngine;

/* 	
Adaptability Intersection - accessible by FloorTiles to determine where the ball can travel.
	Determines which compass directions are open to the ball, translating the ball's
	local directions (forward, left, right) into compass directions.
*/

public class AdaptabilityIntersection : MonoBehaviour 
{
	/*				Public Members					*/	
	public bool canMoveNorth, canMoveSouth, canMoveEast, canMoveWest;

	/*				Public Methods					*/
	public bool CanMoveDirection(CardinalDirection targetDirection)
	{
		// An unmatched direction, such as Invalid, reports blocked.
		bool returnValue = false;
		
		switch(targetDirection)
		{
			case CardinalDirection.North:
				returnValue = canMoveNorth;
				break;
			
			case CardinalDirection.South:
				returnValue = canMoveSouth;
				break;
			
			case CardinalDirection.East:
				returnValue = canMoveEast;
				break;
				
			case CardinalDirection.West:
				returnValue = canMoveWest;
				break;
		}
		
		return returnValue;
	}
	
	public bool CanMoveDirection(Vector3 ballGlobalEulerAngles, AdaptabilityDirection targetLocalDirection)
	{
		return CanMoveDirection(TranslateToCardinal(ballGlobalEulerAngles, targetLocalDirection));
	}
	
	// from ball's EulerAngles whether ball is facing 0 (north), 90(east), 180 (south), or 270 (west)
	// determine where each direction from the ball's egocentric or local perspective (forward, left, right)
	// is cardinally located. (globally)
	public CardinalDirection TranslateToCardinal(Vector3 ballGlobalEulerAngles, AdaptabilityDirection targetLocalDirection)
	{
		CardinalDirection returnValue = CardinalDirection.Invalid;
		
		// all degrees based on U3D geometry
		switch(Mathf.RoundToInt(ballGlobalEulerAngles.y) % 360)
		{
			case 0: // ball facing north
				switch(targetLocalDirection)
				{
					case AdaptabilityDirection.Forward:
						returnValue = CardinalDirection.North;
						break;
					case AdaptabilityDirection.Left:
						returnValue = CardinalDirection.West;
						break;
					case AdaptabilityDirection.Right:
						returnValue = CardinalDirection.East;
						break;
				}
				break;
			
			// Facing east, the ball's left is north and its right is south.
			case 90: // ball facing east
				switch(targetLocalDirection)
				{
					case AdaptabilityDirection.Forward:
						returnValue = CardinalDirection.East;
						break;
					case AdaptabilityDirection.Left:
						returnValue = CardinalDirection.North;
						break;
					case AdaptabilityDirection.Right:
						returnValue = CardinalDirection.South;
						break;
				}
				break;
			
			case 180: // ball facing south
				switch(targetLocalDirection)
				{
					case AdaptabilityDirection.Forward:
						returnValue = CardinalDirection.South;
						break;
					case AdaptabilityDirection.Left:
						returnValue = CardinalDirection.East;
						break;
					case AdaptabilityDirection.Right:
						returnValue = CardinalDirection.West;
						break;
				}
				break;
			
			case 270: // ball facing west
				switch(targetLocalDirection)
				{
					case AdaptabilityDirection.Forward:
						returnValue = CardinalDirection.West;
						break;
					case AdaptabilityDirection.Left:
						returnValue = CardinalDirection.South;
						break;
					case AdaptabilityDirection.Right:
						returnValue = CardinalDirection.North;
						break;
				}
				break;
		}
		
		return returnValue;
	}
}
