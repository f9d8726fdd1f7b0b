using UnityEngine;

/// <summary>
/// Base of every MUI element: where the element sits against its transform (anchorFrom), its colour,
/// alpha and clip rectangle. Subclasses rebuild what they show when needsRebuild is set.
/// </summary>
[AddComponentMenu("")]
public class MUIBase : PoolObject
{
	public TextAnchor anchorFrom = TextAnchor.MiddleCenter;
	public Color color = Color.white;

	protected float privateAlpha = 1f;
	protected Rect clipRect;
	protected bool needsRebuild = true;

	public virtual void Start()
	{
		needsRebuild = true;
	}

	/// <summary>
	/// Width and height of the element in local units; the anchor offset is taken from it.
	/// </summary>
	public virtual Vector2 GetSize()
	{
		return Vector2.zero;
	}

	/// <summary>
	/// Offset from the transform to the element's centre: with MiddleLeft the transform is on the
	/// left edge, so a width of 2 gives (1, 0, 0).
	/// </summary>
	public Vector3 GetAnchorFromOffset()
	{
		Vector2 size = GetSize();
		return GetAnchorOffset(size.x, size.y);
	}

	protected Vector3 GetAnchorOffset(float width, float height)
	{
		// TextAnchor runs Upper/Middle/Lower rows of Left/Center/Right columns.
		int column = (int)anchorFrom % 3;
		int row = (int)anchorFrom / 3;
		return new Vector3((1 - column) * width * 0.5f, (row - 1) * height * 0.5f, 0f);
	}

	public void SetAlpha(float alpha)
	{
		privateAlpha = alpha;
		needsRebuild = true;
	}

	public float GetAlpha()
	{
		return privateAlpha;
	}

	public void SetColor(Color newColor)
	{
		color = newColor;
		needsRebuild = true;
	}

	/// <summary>
	/// World rectangle outside which the element is cut off; an empty rect means no clipping.
	/// </summary>
	public void SetClipRect(Rect newClipRect)
	{
		if (clipRect != newClipRect)
		{
			clipRect = newClipRect;
			needsRebuild = true;
		}
	}
}
