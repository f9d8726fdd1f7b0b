/*
 * Lays pooled objects end to end under this transform, going down in y or right in x, and keeps
 * world-space boxes for the whole row and for each item. Adding an object measures it from its
 * MUIBoundsBase components and colliders, places it against the edge of trueBounds, and records
 * its box and pivot offset. Removing an object despawns it and slides the later items back to
 * close the gap. Update is called by Unity, also in the editor, and directly by Add and Remove,
 * and it moves and scales the cached boxes when the transform changes. Items can be despawned and
 * respawned by index without losing their slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoundObject
{
	public PoolRef obj;
	public Bounds bounds;
	/// <summary>
	/// The object's position minus its box center at the time it was added, used to put a respawned
	/// or moved object back at its box.
	/// </summary>
	public Vector3 pivotOffset;
}

[AddComponentMenu("")]
[ExecuteInEditMode]
public class MUIMultiBounds : MonoBehaviour 
{
	public List<BoundObject> boundsObjects = new List<BoundObject>();
	private Vector3 lastPosition;
	public Bounds bounds;
	/// <summary>
	/// The edge that CalculateBounds stacks new items against. RemoveBoundsObjectAt rebuilds bounds
	/// but leaves this box as it is.
	/// </summary>
	public Bounds trueBounds;
	private Vector3 lastScale = Vector3.one;
	private bool forceUpdate = false;
	private bool init = false;

	protected void Init()
	{
		if (!init)
		{
			init = true;
			// Both boxes start empty at the current position, so the first item added is placed
			// with its top, or its left edge, at the transform's position.
			bounds = new Bounds(transform.position, Vector3.zero);
			trueBounds = bounds;
			lastPosition = transform.position;
			lastScale = transform.lossyScale;
		}
	}
	public void Clear()
	{
		bounds = new Bounds(transform.position, Vector3.zero);
		trueBounds = bounds;
		lastPosition = transform.position;

		for (int i = 0; i < boundsObjects.Count; ++i)
		{
			boundsObjects[i].obj.Despawn(false);
		}
		boundsObjects.Clear();

		// Detaching child 0 lowers childCount, so the loop ends once every child has been
		// unparented.
		while(transform.childCount > 0)
		{
		
			Transform child = transform.GetChild(0);			
			child.parent = null;
		}
	}
	void Start()
	{
		Init();
	}

	public void RefreshBounds(bool isVertical)
	{
		// Clearing init makes Init reset both boxes, so each valid item is laid out again in list
		// order from the start, while invalid entries are skipped and keep their old box.
		init = false;
		Init();
		this.forceUpdate = true;
		for (int i = 0; i < this.boundsObjects.Count; ++i)
		{
			if (boundsObjects[i].obj.isValid)
			{
				boundsObjects[i].bounds = CalculateBounds(boundsObjects[i].obj, isVertical,true);
				trueBounds.Encapsulate(boundsObjects[i].bounds);
				bounds.Encapsulate(boundsObjects[i].bounds);
			}
		}
	}
	
	static Bounds GetBoundsFromColliderList(List<Collider> colliders, Vector3 PosOffset)
	{
		// The caller must pass a non-empty list, and every box is shifted by PosOffset.
		Bounds result = colliders[0].bounds;
		result.center += PosOffset;
		for (int i = 1; i < colliders.Count; ++i)
		{
			Bounds localBounds = colliders[i].bounds;
			localBounds.center += PosOffset;
			result.Encapsulate(localBounds);
		}
				
		return result;
	}
	static Bounds GetBoundsFromSpriteBoundsList(List<MUIBoundsBase> spriteBounds, Vector3 PosOffset)
	{
		Bounds result = spriteBounds[0].GetBounds();
		result.center += PosOffset;
		for (int i = 1; i < spriteBounds.Count; ++i)
		{
			Bounds localBounds = spriteBounds[i].GetBounds();
			localBounds.center += PosOffset;
			result.Encapsulate(localBounds);
		}
		return result;
	}
	
	public int GetNumObjects()
	{
		return this.boundsObjects.Count;
	}

	public Vector3 GetExtentsForObject(int idx)
	{
		return this.boundsObjects[idx].bounds.extents;
	}

	public Vector3 GetCenterForObject(int idx)
	{
		return this.boundsObjects[idx].bounds.center;
	}
	
	public static Bounds GetBoundsFromObject(PoolRef pr)
	{
		// PosOffset shifts the measured boxes by the object's position relative to its pool root,
		// when it has one.
		PoolObject po = pr.GetPoolObject<PoolObject>();
		
		Vector3 PosOffset = Vector3.zero;
		if (po.root != null)
		{
			PosOffset = po.transform.position - po.root.transform.position;
		}
		
		List<MUIBoundsBase> boundsList = new List<MUIBoundsBase>();
		List<Collider> colliderList = new List<Collider>();
		Stack<Transform> transformStack = new Stack<Transform>();
		transformStack.Push(pr.transform);
		while(transformStack.Count > 0)
		{
			Transform currentTransform = transformStack.Pop();
			// A depth-first walk over the whole hierarchy, where a node with MUIBoundsBase is
			// measured by that component and its own collider is then ignored.
			MUIBoundsBase spriteBounds = currentTransform.gameObject.GetComponent<MUIBoundsBase>();
			if (spriteBounds != null)
			{
				boundsList.Add(spriteBounds);
			}
			else			
			{
				Collider col = currentTransform.gameObject.GetComponent<Collider>();
				if(col != null)
				{
					colliderList.Add(col);
				}
			}
			for (int i = 0; i < currentTransform.childCount; ++i)
			{
				transformStack.Push(currentTransform.GetChild(i) );
			}
		}
		// If neither source is found, the error is logged and a zero-size box at the origin is
		// returned.
		if ((colliderList.Count == 0) && (boundsList.Count == 0))
		{
			GeneratedPlugin.DebugLogError(pr.gameObject.name + " needs a collider");
		}
		
		
		Bounds retVal = new Bounds();
		if (boundsList.Count > 0)
		{
			retVal = GetBoundsFromSpriteBoundsList(boundsList, PosOffset);
			if (colliderList.Count > 0)
			{
				retVal.Encapsulate(GetBoundsFromColliderList(colliderList, PosOffset));
			}
		}
		else if (colliderList.Count > 0)
		{
			retVal = GetBoundsFromColliderList(colliderList, PosOffset);
		}
		return retVal;
	}

	public virtual void AddBoundsObject(PoolRef newObject)
	{
		AddBoundsObject(newObject, true);
	}

	// Each bounds object should be at the origin when put into the list.
	public virtual void AddBoundsObject(PoolRef newObject, bool isVertical)
	{
		Bounds objectBounds = CalculateBounds(newObject, isVertical, true);

		BoundObject newBoundObject = new BoundObject();
		newBoundObject.obj = newObject;
		newBoundObject.bounds = objectBounds;
		newBoundObject.pivotOffset = newObject.transform.position - objectBounds.center;
		boundsObjects.Add(newBoundObject);
		trueBounds.Encapsulate(objectBounds);
		bounds.Encapsulate(objectBounds);
		Update();
	}

	public void HideBoundsObject(int idx)
	{
		boundsObjects[idx].obj.Despawn(false);
	}

	public void ShowBoundsObject(int idx)
	{
		if (boundsObjects[idx].obj.gameObject == null)
		{
			boundsObjects[idx].obj = boundsObjects[idx].obj.Respawn();
			boundsObjects[idx].obj.transform.position = boundsObjects[idx].bounds.center + boundsObjects[idx].pivotOffset;
			boundsObjects[idx].obj.transform.transform.parent = transform;
		}
	}

	protected virtual Bounds CalculateBounds(PoolRef newObject, bool isVertical, bool noReparent)
	{			
		Init();
		Bounds objectBounds = MUIMultiBounds.GetBoundsFromObject(newObject);
		
		Vector3 objectCenter = objectBounds.center;
		Vector3 objectExtents = objectBounds.extents;
		Vector3 trueBoundsExtents = trueBounds.extents;
		Vector3 trueBoundsCenter = trueBounds.center;
		Transform parent = newObject.transform.parent;
		
		Vector3 localPosition = newObject.transform.localPosition;
		
		newObject.transform.parent = transform;
		if (isVertical)
		{
			// Moves the object so its top meets the bottom of trueBounds. With trueBounds spanning
			// -5..5 and an object centered at 0 with extent 1, h = -6, so the object then spans
			// -7..-5. The world shift is divided by the parent's scale to get a local offset.
			float h = trueBoundsCenter.y - objectCenter.y - objectExtents.y - trueBoundsExtents.y;
			newObject.transform.localPosition += new Vector3(0, h / transform.lossyScale.y, 0);

			// x and z are reset so that every item lines up on the container's local axis.
			newObject.transform.localPosition = new Vector3(0, newObject.transform.localPosition.y, 0);
		}
		else
		{
			// The mirror case, where the object's left edge meets the right edge of trueBounds.
			float w = trueBoundsCenter.x - objectCenter.x + objectExtents.x + trueBoundsExtents.x;
			newObject.transform.localPosition += new Vector3(w / transform.lossyScale.x, 0, 0);
	
			newObject.transform.localPosition = new Vector3(newObject.transform.localPosition.x, 0, 0);
		}
		
		// The object is measured again after the move, so the returned box is where it now sits.
		objectBounds = MUIMultiBounds.GetBoundsFromObject(newObject);
		if (!noReparent)
		{
			newObject.transform.parent = parent;
			newObject.transform.localPosition = localPosition;
		}
		
		return objectBounds;
	}

	public int FindObjectIndex(PoolRef obj)
	{
		GameObject go = obj.gameObject;
		if (go == null)
		{
			return -1;
		}
		for (int i = 0; i < boundsObjects.Count; ++i)
		{
			if (boundsObjects[i].obj.gameObject == go)
			{
				return i;
			}
		}
		return -1;
	}

	public virtual void RemoveBoundsObjectAt(int index, bool isVertical)
	{
		if (index < 0 || index >= GetNumObjects())
		{
			GeneratedPlugin.DebugLogError("Attempt to remove bad bounds object.");
			return;
		}

		// Brings the cached boxes up to date with the current transform before they are rebuilt.
		Update();
		BoundObject boundsObject = boundsObjects[index];
		boundsObjects.RemoveAt(index);
		if (boundsObject.obj.gameObject != null)
		{
			boundsObject.obj.Despawn(false);
		}

		// for removing an element, we have to recalculate the boundsand move up all items below it.
		bounds = new Bounds(transform.position, Vector3.zero);

		// re-encapsulate all objects above the removed one.
		for (int i = 0; i < index; ++i)
		{
			bounds.Encapsulate(boundsObjects[i].bounds);
		}
		//Move all the objects below the removed spot up to be snug next to eachother 
		Vector3 offset = Vector3.zero;
		if (isVertical)
		{
			// Items after the removed one move back by its size, up by its height when vertical
			// (center minus an offset whose y is negative) and left by its width otherwise.
			offset.y = -boundsObject.bounds.size.y;
		}
		else
		{
			offset.x = boundsObject.bounds.size.x;
		}
		for (int i = index; i < boundsObjects.Count; ++i)
		{
			Bounds innerBounds = boundsObjects[i].bounds;
			boundsObjects[i].bounds = new Bounds(innerBounds.center - offset, innerBounds.size);
			if (boundsObjects[i].obj.gameObject != null)
			{
				boundsObjects[i].obj.transform.position = boundsObjects[i].bounds.center + boundsObjects[i].pivotOffset;
			}
			bounds.Encapsulate(boundsObjects[i].bounds);
		}
	}

	private void UpdateScaledBounds()
	{
		Vector3 currentScale = transform.lossyScale;
		// The ratio of new scale to old scale on each axis. Going from 1 to 2 doubles the extents
		// and each box's offset from the transform position.
		Vector3 scaleChange = new Vector3(currentScale.x / lastScale.x, currentScale.y / lastScale.y, currentScale.z / lastScale.z);
		lastScale = currentScale;

		bounds.extents = Vector3.Scale(bounds.extents, scaleChange);
		trueBounds.extents = Vector3.Scale(trueBounds.extents, scaleChange);

		Vector3 boundsCenterOffset = bounds.center - transform.position;
		boundsCenterOffset = Vector3.Scale(boundsCenterOffset, scaleChange);
		bounds.center  = transform.position + boundsCenterOffset;
		boundsCenterOffset = trueBounds.center - transform.position;
		boundsCenterOffset = Vector3.Scale(boundsCenterOffset, scaleChange);
		trueBounds.center  = transform.position + boundsCenterOffset;
		for (int i = 0; i < boundsObjects.Count; ++i)
		{
			Bounds innerBounds = boundsObjects[i].bounds;

			boundsCenterOffset = innerBounds.center - transform.position;
			boundsCenterOffset = Vector3.Scale(boundsCenterOffset, scaleChange);
			boundsObjects[i].bounds = new Bounds(transform.position + boundsCenterOffset, Vector3.Scale(innerBounds.size, scaleChange));
		}
	}
	public void Update()
	{
		// Shifts every cached box by how far the transform moved since the last run, and
		// forceUpdate makes this block run even when it has not moved.
		if ((lastPosition != transform.position) || (forceUpdate))
		{
			bounds.center  += transform.position - lastPosition;
			trueBounds.center  += transform.position - lastPosition;
			for(int i = 0; i < boundsObjects.Count; ++i)
			{
				Bounds innerBounds = boundsObjects[i].bounds;
				boundsObjects[i].bounds = new Bounds(innerBounds.center + transform.position - lastPosition, innerBounds.size);
			}
			lastPosition = transform.position;
			forceUpdate = false;
		}

		if (lastScale != transform.lossyScale)
		{
			UpdateScaledBounds();
		}
	}

	void OnDrawGizmos()
	{
		// Draws the outline of bounds as a rectangle in the x/y plane.
		Vector3 center = bounds.center;
		Vector3 extents = bounds.extents;

		Gizmos.DrawLine(center + new Vector3(extents.x, extents.y, 0), center + new Vector3(-extents.x, extents.y, 0));
		Gizmos.DrawLine(center + new Vector3(extents.x, -extents.y, 0), center + new Vector3(-extents.x, -extents.y, 0));
		Gizmos.DrawLine(center + new Vector3(extents.x, -extents.y, 0), center + new Vector3(extents.x, extents.y, 0));
		Gizmos.DrawLine(center + new Vector3(-extents.x, -extents.y, 0), center + new Vector3(-extents.x, extents.y, 0));
	}
}
