/*
 * Spacer tile whose Refresh overrides the base hook but takes no action for the Disabled or Wall
 * types.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AdaptabilityWallSpacerTile : AdaptabilityTile {

	public Transform SpacerParent;

	public override void Refresh ()
	{
		base.Refresh ();

		switch( tileData.tileType )
		{
		   //do nothing
		   case AdaptabilityTileType.Disabled:
			break;
		   case AdaptabilityTileType.Wall:
			 break; 		
		}
		
	}

	
}
