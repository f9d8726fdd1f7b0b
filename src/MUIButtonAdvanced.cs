using UnityEngine;

/// <summary>
/// A button whose hit area keeps its size when MUIDepth folds the transform scale into it.
/// </summary>
[AddComponentMenu("")]
public class MUIButtonAdvanced : MUIButton
{
	/// <summary>
	/// Scales the collider, e.g. a size of 1 x 0.5 with scale 2 becomes 2 x 1.
	/// </summary>
	public void ApplyScale(Vector3 scale)
	{
		if (boxCollider == null)
			boxCollider = GetComponent<BoxCollider>();
		if (boxCollider == null)
			return;
		boxCollider.size = Vector3.Scale(boxCollider.size, scale);
		AnchorChanged();
	}
}
