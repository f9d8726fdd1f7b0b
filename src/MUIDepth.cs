/*
 * Static helpers that reorder UI elements along z within their hierarchy root and move transform
 * scale into component sizes. DepthMethod sorts the root's transforms by world z, leaving out any
 * subtree under an MUIDepthCustom, and picks a neighbour for the requested direction. It then
 * places the target half an element depth past that neighbour while its children keep their world
 * positions. CollapseScaleRecursively resets each transform's local scale to one and pushes the
 * old scale into component sizes and into the children's scale and position.
 */
using UnityEngine;
using System.Collections.Generic;

public class MUIDepth
{
	public enum DepthControlMethod
	{
		Forward,
		Backward,
		Front,
		Back,
	}
	const float singleElementSizeRatio = 0.0005f;
	/// <summary>
	/// Z gap for one element; DepthMethod offsets by half of it and MUIDepthSpacer multiplies it by
	/// its size.
	/// </summary>
	public const float singleElementDepth = 0.0050000004f;
	
	/// <summary>
	/// Returns the given transform first, followed by every other transform under its root, sorted
	/// by ascending world z.
	/// </summary>
	static List<Transform> GetSortedTransformList(Transform t)
	{
		Transform[] transformArray = t.root.GetComponentsInChildren<Transform>(true);
		List<Transform> transformList = new List<Transform>();
				
		transformList.AddRange(transformArray);
		
		List<Transform> removeList = new List<Transform>();

		foreach(Transform trans in transformList)
		{
			// GetComponentsInChildren includes the object itself, so each MUIDepthCustom object is
			// dropped together with all of its descendants.
			if(trans.GetComponent(typeof(MUIDepthCustom)))
			{
				removeList.AddRange(trans.GetComponentsInChildren<Transform>(true));
			}
		}
		
		foreach(Transform trans in removeList)
		{
			transformList.Remove(trans);
		}
		
		transformList.Remove(t);
		
		// Lower z comes first; DepthMethod treats moving toward the start of the list as forward
		// and subtracts from z.
		transformList.Sort(delegate(Transform t1, Transform t2){ return t1.transform.position.z.CompareTo(t2.transform.position.z);});
		
		transformList.Insert(0, t);
		return transformList;
	}
	
	public static void SendForward(Transform t)
	{
		DepthMethod(DepthControlMethod.Forward, t);
	}
	
	public static void SendBackward(Transform t)
	{
		DepthMethod(DepthControlMethod.Backward, t);
	}
	
	public static void MoveToBack(Transform t)
	{
		DepthMethod(DepthControlMethod.Back, t);
	}
	
	public static void MoveToFront(Transform t)
	{
		DepthMethod(DepthControlMethod.Front, t);
	}
	
	public static void DepthMethod(DepthControlMethod method, Transform t)
	{
		CollapseDepth(t);
		
		// Elements with MUIDepthCustom are left where they are.
		if(t.GetComponent(typeof(MUIDepthCustom)))
		{
			GeneratedPlugin.DebugLogWarning("objects with custom scale don't use depth tools");
			return;
		}
		
		// The root is passed in, so index 0 holds the root and the target sits somewhere in the
		// sorted part.
		List<Transform> transformList = GetSortedTransformList(t.root);
		
		if(transformList.Count > 0)
		{
			float newDepth = t.position.z;
			
			int newIndex = 0;
			bool forward = true;
			
			switch(method)
			{
			case DepthControlMethod.Forward:
				// Example: with the target at index 3, Forward picks index 2, and the target moves
				// to that element's z minus 0.0025.
				newIndex = transformList.IndexOf(t)-1;
				forward = true;
				break;
			case DepthControlMethod.Backward:
				newIndex = transformList.IndexOf(t)+1;	
				forward = false;
				break;
			case DepthControlMethod.Front:
				// Uses the first sorted element when its z is lower than the root's, otherwise the
				// root; the target then goes half a depth below that z.
				newIndex = (transformList.Count > 1 && transformList[1].position.z < transformList[0].position.z) ? 1 : 0;
				forward = true;
				break;
			case DepthControlMethod.Back:
				newIndex = transformList.Count-1;
				forward = false;
				break;
				
			}
			
			// Half of singleElementDepth, about 0.0025, made negative when moving forward.
			float add = singleElementDepth/2;
			if(forward)
			{
				add = -add;
			}	
			
			// Clamping keeps the index in range; for example, Backward on the last element picks
			// the element itself, which pushes it a further 0.0025 back.
			newIndex = Mathf.Clamp(newIndex, 0, transformList.Count-1);
			
			newDepth = transformList[newIndex].position.z+add;
				
			SetTransformPositionWithoutMovingChildren(t, new Vector3(t.position.x, t.position.y, newDepth));
			
			CollapseDepth(t);
		}
	}
	
	public static void CollapseDepth(Transform transformIn)
	{
	}
	
	/// <summary>
	/// Moves t to newPos while shifting each direct child by the opposite amount, so their world
	/// positions stay put; children with MUIDepthCustom are not shifted and move along with t.
	/// </summary>
	public static void SetTransformPositionWithoutMovingChildren(Transform t, Vector3 newPos)
	{
		Vector3 diff = t.transform.position-	newPos;
		
		for(int i=0; i<t.transform.childCount; i++)
		{
			Transform child = t.transform.GetChild(i);
			if(child.GetComponent(typeof(MUIDepthCustom)) == null)
			{
				child.transform.position += diff;	
			}
		}
		
		t.position = newPos;
	}
	
	/// <summary>
	/// Works top down: a node's old scale is multiplied into each child's local scale and local
	/// position before recursing. Example: parent scale 2 and child scale 1.5 at local x 1 give the
	/// child scale 3 at local x 2, and the child then collapses that 3. MUIDepthCustom subtrees are
	/// skipped entirely.
	/// </summary>
	public static void CollapseScaleRecursively(Transform t)
	{
		if(t.GetComponent(typeof(MUIDepthCustom)))
		{
			return;
		}
		
		Vector3 scale = t.localScale;

		t.localScale = Vector3.one;
		
		MUIImage image = (MUIImage)t.GetComponent(typeof(MUIImage));
		if(image != null)
		{
			// Each of these components takes the old scale into its own size.
			image.ApplyScale(scale);
		}
		
		MUIList list = (MUIList)t.GetComponent(typeof(MUIList));
		if(list != null)
		{
			list.ApplyScale(scale);
		}
		
		MUIButtonInvisible button = (MUIButtonInvisible)t.GetComponent(typeof(MUIButtonInvisible));
		if(button != null)
		{
			button.ApplyScale(scale);
		}
		
		MUIButtonAdvanced buttonAdvanced = (MUIButtonAdvanced)t.GetComponent(typeof(MUIButtonAdvanced));
		if(buttonAdvanced != null)
		{
			buttonAdvanced.ApplyScale(scale);
		}
		
		for(int i=0; i<t.transform.childCount; i++)
		{
			Transform child = t.transform.GetChild(i);

			Vector3 childScale = child.localScale;
			childScale.Scale(scale);
			child.localScale = childScale;
			
			Vector3 childPos = child.localPosition;
			childPos.Scale(scale);
			child.localPosition = childPos;
			
			CollapseScaleRecursively(child);
		}
		
	}
}
