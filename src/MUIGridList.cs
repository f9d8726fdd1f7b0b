/*
 * A list that lays out its items through a grid bounds object. CreateListParent builds a
 * ListParent child that carries an MUIGridMultiBounds and an MUIDepthCustom pointing back at the
 * list. ResetListParent places that child at the collider's vertical extent and one element depth
 * past the list in z. Cleaning the list only refreshes the grid bounds.
 */
using UnityEngine;

[AddComponentMenu("")]
[RequireComponent(typeof(MUIDepthSpacer))]
[RequireComponent(typeof(BoxCollider))]
[ExecuteInEditMode]
public class MUIGridList : MUIList
{
	public MUIGridMultiBounds gridBoundsObject;

	// Determines the parent's tranform and depth settings.
	public override void CreateListParent()
	{	
		// A parent is created only when no bounds object exists yet, so repeated calls do nothing.
		if(_boundsObject == null)
		{
			listParent = new GameObject();
			
			listParent.transform.parent = transform;
			listParent.name = "ListParent";
			ResetListParent();
			gridBoundsObject = (MUIGridMultiBounds)listParent.AddComponent(typeof(MUIGridMultiBounds));
			_boundsObject = gridBoundsObject;
			// The MUIDepthCustom keeps the MUIDepth tools from reordering or rescaling the items
			// under the parent.
			MUIDepthCustom depth = (MUIDepthCustom)listParent.AddComponent(typeof(MUIDepthCustom));
            depth.depthReference = transform;
		}
	}

    public override void PrepareListClean(PoolRef selectedListElement, bool disregardBounds = false)
    {
        boundsObject.Update();
    }

    public override void ResetListParent()
    {
        listParent.transform.localScale = Vector3.one;
        // Local y is set from the collider's world-space extent, and the next line then overrides
        // world z to the list's z plus 0.005; initialListPosition records the result.
        listParent.transform.localPosition = new Vector3(0, collider.bounds.extents.y, 0);
        listParent.transform.position = new Vector3(listParent.transform.position.x, listParent.transform.position.y, transform.position.z + MUIDepth.singleElementDepth);
        listParent.transform.localRotation = Quaternion.identity;
        initialListPosition = listParent.transform.position;
    }
    
}
