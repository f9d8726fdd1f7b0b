using UnityEngine;

/// <summary>
/// An element that takes input. MUISystem finds it by its box collider and sends it MUIEvents
/// through DoEvent.
/// </summary>
[AddComponentMenu("")]
public class MUIInputBase : MUIBase
{
	public BoxCollider boxCollider;
	public MUIInputFlags inputFlags;

	public override void Start()
	{
		base.Start();
		if (boxCollider == null)
		{
			boxCollider = GetComponent<BoxCollider>();
			if (boxCollider == null)
				boxCollider = gameObject.AddComponent<BoxCollider>();
		}
	}

	/// <summary>
	/// Returns true when the event was used up; the base uses none.
	/// </summary>
	public virtual bool DoEvent(MUIEvent ev)
	{
		return false;
	}

	public virtual bool isDisabled()
	{
		return false;
	}

	public virtual float GetColliderWidth()
	{
		return boxCollider != null ? boxCollider.size.x : 0f;
	}

	public virtual float GetColliderHeight()
	{
		return boxCollider != null ? boxCollider.size.y : 0f;
	}

	public override Vector2 GetSize()
	{
		return new Vector2(GetColliderWidth(), GetColliderHeight());
	}

	/// <summary>
	/// Moves the collider onto the element after its size or anchor changed.
	/// </summary>
	public void AnchorChanged()
	{
		if (boxCollider != null)
			boxCollider.center = GetAnchorFromOffset();
	}
}
