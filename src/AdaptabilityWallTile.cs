/*
 * Wall tile that on each Refresh turns its child mesh to show either a wall or a tunnel. It also
 * works out the grid cells of the two spacers on either side of it, along y when vertical and
 * along x otherwise.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class AdaptabilityWallTile : AdaptabilityTile {

	public Transform WallParent;

	
	/// <summary>
	/// Not saved by Unity serialization, so it is false until set at runtime.
	/// </summary>
	[NonSerialized]
	public bool isVertical = false;

	private int spacerOneX = -1;
	private int spacerOneY = -1;
	private int spacerTwoX = -1;
	private int spacerTwoY = -1;

	public override void Refresh ()
	{
		base.Refresh ();
		// Wall and tunnel use a mesh rotated 90 degrees about X one way or the other; other types
		// keep their current rotation.
		if ( tileData.tileType == AdaptabilityTileType.Wall )
		{
            ((MeshRenderer)GetComponentInChildren(typeof(MeshRenderer))).transform.localEulerAngles = new Vector3(90,0,0);                        			
		}else if ( tileData.tileType == AdaptabilityTileType.Tunnel )
		{
            ((MeshRenderer)GetComponentInChildren(typeof(MeshRenderer))).transform.localEulerAngles = new Vector3(-90,0,0);            
		}		
		
		// Reset so values left from a previous orientation never remain.
		spacerOneX = -1;
		spacerOneY = -1;
		spacerTwoX = -1;
		spacerTwoY = -1;

		if ( isVertical ) //LINE up with check in , need to get correct s"pacers"
		{	
			// Vertical walls have spacers above and below, for example a wall at (4,3) gives (4,4)
			// and (4,2); horizontal ones use x plus and minus one instead.
			spacerOneY = position.y + 1;
			spacerTwoY = position.y - 1;
			spacerOneX = position.x;
			spacerTwoX = position.x;			
		}else {
		//DISPLAY spacers
			spacerOneX = position.x + 1;
			spacerTwoX = position.x - 1;
			spacerOneY = position.y;			
			spacerTwoY = position.y;						
		}

		if ( adaptMazeManager != null )
		{
			if ( ( spacerOneX > 0 ) && ( spacerOneX < adaptMazeManager.width - 1 ) && ( spacerOneY > 0 ) && ( spacerOneY < adaptMazeManager.height - 1 ) )
			{				
			}

			if ( ( spacerTwoX > 0 ) && ( spacerTwoX < adaptMazeManager.width - 1 ) && ( spacerTwoY > 0 ) && ( spacerTwoY < adaptMazeManager.height - 1 ) )
			{
			}
		}
		
	}
}
