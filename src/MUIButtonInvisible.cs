/*
 * A button with no graphics whose clickable area is a BoxCollider sized from its width and height
 * fields; scale is folded into these fields rather than left on the transform.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("")]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(MUIElementBounds))]
public class MUIButtonInvisible : MUIButtonBase
{
	public float width = 0.64f;
	public float height = 0.64f;

	public override void Start()
	{
		base.Start();
		
		// The collider is hidden in the inspector because UpdateScale sets its size.
		boxCollider.hideFlags = HideFlags.HideInInspector;
		
		// Ensure the collider size and the internal width/height values are aligned
		UpdateScale();
	}
	
	/// <summary>
	/// Example: width 0.64 with scale.x 2 becomes 1.28, and the collider is then resized to match.
	/// </summary>
	public void ApplyScale(Vector3 scale)
	{
		width *= scale.x;
		height *= scale.y;
		
		UpdateScale();
	}
	
	public void UpdateScale()
	{
		// The collider gets zero depth.
		boxCollider.size = new Vector3(width, height, 0f);
		AnchorChanged();
	}
		
	public override float GetColliderWidth()
	{
		return width;
	}
	
	public override float GetColliderHeight()
	{
		return height;
	}
}
