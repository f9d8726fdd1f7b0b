using UnityEngine;

/// <summary>
/// Gives MUIMultiBounds the world box of an element: its size around its anchor.
/// </summary>
[AddComponentMenu("")]
public class MUIBoundsBase : MonoBehaviour
{
	public MUIBase muielem;

	public virtual void Init()
	{
		if (muielem == null)
			muielem = (MUIBase)GetComponent(typeof(MUIBase));
	}

	public Bounds GetBounds()
	{
		Init();
		if (muielem == null)
			return new Bounds(transform.position, Vector3.zero);

		Vector2 size = muielem.GetSize();
		return new Bounds(muielem.transform.position + muielem.GetAnchorFromOffset(), new Vector3(size.x, size.y, 0f));
	}
}
