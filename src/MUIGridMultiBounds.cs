/*
 * Places pooled objects in a grid with a fixed number of columns under this transform and tracks
 * their combined bounds. Each new object's row and column come from how many objects are already
 * stored. Its position is computed against the current trueBounds and the first object in its row,
 * and its bounds then enlarge both bounds and trueBounds. Removing an item rebuilds the bounds
 * from the items before it and re-adds the items after it so they shift into the freed cell.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
[AddComponentMenu("")]
public class MUIGridMultiBounds : MUIMultiBounds 
{
	public int columns = 2;
	
	public float paddingColumn = 0;
	public float paddingRow = 0;

	public override void AddBoundsObject(PoolRef newObject, bool isVertical)
	{
		Bounds newObjectBounds = CalculateBounds(newObject, isVertical, true);

		BoundObject boundsObject = new BoundObject();
		boundsObject.obj = newObject;
        boundsObject.bounds = newObjectBounds;
        // Records how far the object's pivot sits from the center of its bounds.
        boundsObject.pivotOffset = newObject.transform.position - newObjectBounds.center;

		boundsObjects.Add(boundsObject);
		
		trueBounds.Encapsulate(newObjectBounds);
		
		bounds.Encapsulate(newObjectBounds);

		Update();
	}

	protected override Bounds CalculateBounds(PoolRef newObject, bool isVertical, bool noReparent)
	{
        // Example: with 2 columns and 5 objects already stored, the next object goes to row 2,
        // column 1.
        int row = boundsObjects.Count / columns;
        int col = boundsObjects.Count % columns;        
		return this.CalculateBounds(newObject, isVertical, noReparent, row, col, paddingRow, paddingColumn);
	}
	
	protected Bounds CalculateBounds(PoolRef newObject, bool isVertical, bool noReparent, int row, int column, float paddingRow = 0, float paddingColumn = 0)
	{
		Init();

		Bounds newObjectBounds = MUIMultiBounds.GetBoundsFromObject(newObject);
		Transform originalParent = newObject.transform.parent;
		Vector3 originalOffset = newObject.transform.localPosition;
        Vector3 objCenter = newObjectBounds.center;
        Vector3 objExtents = newObjectBounds.extents;
        Vector3 trueBoundsExtents = trueBounds.extents;
        Vector3 trueBoundsCenter = trueBounds.center;

		// Temporarily parent the new object
		newObject.transform.parent = transform;
				
		// Get the offset
        float yOffset = trueBoundsCenter.y - objCenter.y - objExtents.y - trueBoundsExtents.y;

        // In column 0 the offset puts the object's top edge at the bottom edge of trueBounds, with
        // an extra gap of paddingRow from the second row onward.
        if (row > 0)
		{
			yOffset -= paddingRow;	
		}

		// Other columns replace the stacking offset so their center y lines up with the first
		// object in the row.
		if (column > 0)
		{
		    int indexOfFirstObjInRow = row * columns;
            yOffset = this.boundsObjects[indexOfFirstObjInRow].bounds.center.y - objCenter.y;
		}
		
        // Example: 2 columns, item width 1 and paddingColumn 0.2 give totalWidth 2.4; column 0
        // gets x -0.5 and column 1 gets x 0.7, both absolute rather than relative to the object's
        // old x.
        float totalWidth = columns * (paddingColumn + newObjectBounds.extents.x * 2);
		float xOffset = -totalWidth/2   
							+ (paddingColumn + newObjectBounds.extents.x * 2) * column 
							+ (paddingColumn +   newObjectBounds.extents.x);
		
		float yPos = newObject.transform.localPosition.y + yOffset;
		
		// The offsets are in world units and are divided by lossyScale to become local; z is set
		// to 0.
		newObject.transform.localPosition = new Vector3(
                                                         xOffset / transform.lossyScale.x,
                                                         yPos / transform.lossyScale.y,
                                                         0f);
		
		// Bounds are read again after the move, so the returned box describes the placed object.
		newObjectBounds = MUIMultiBounds.GetBoundsFromObject(newObject);
		
		// With noReparent true the object stays parented here at its new position; AddBoundsObject
		// always passes true.
		if (!noReparent) 
		{
			// Restore original parenting and position
			newObject.transform.parent = originalParent;
			newObject.transform.localPosition = originalOffset;
		}
		
		return newObjectBounds;
	}

	/// <summary>
	/// Attempts to remove the item at the specified index.
	/// </summary>
	/// <param name="index">The index of the item to remove</param>
	public override void RemoveBoundsObjectAt(int index, bool isVertical)
	{
		// Indices outside the stored range are logged and ignored.
		if(index < 0 || index >= GetNumObjects())
		{
			GeneratedPlugin.DebugLogError("Attempt to remove bad bounds object.");
			return;
		}
		
		Update();
		
		boundsObjects.RemoveAt(index);
		// bounds restarts as an empty box at this transform's position and takes in only the items
		// before the removed index; trueBounds then copies it.
		bounds = new Bounds(transform.position, Vector3.zero);
        for (int i = 0; i < index; ++i)
        {
            bounds.Encapsulate(boundsObjects[i].bounds);
        }
		trueBounds = bounds;
		
		// The items after the removed one are added again so they are repositioned.
		List<BoundObject> following = boundsObjects.GetRange(index, boundsObjects.Count - index);
		
        // The following items are removed and then added back one at a time, so each takes its row
        // and column from its new index; for example, removing index 1 of 4 with 2 columns moves
        // the old index 2 to row 0, column 1.
        boundsObjects.RemoveRange(index, boundsObjects.Count - index);
	  
      	for(int i = 0; i < following.Count; i++)
		{
			AddBoundsObject(following[i].obj, isVertical);
		}
	}
}
