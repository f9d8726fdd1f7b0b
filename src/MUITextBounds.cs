using UnityEngine;

/// <summary>
/// Bounds of a text. The text is measured as laid out, so Update lays out a pending change first.
/// </summary>
[AddComponentMenu("")]
[RequireComponent(typeof(MUIText))]
public class MUITextBounds : MUIBoundsBase
{
	public override void Init()
	{
		if (muielem == null)
			muielem = GetComponent<MUIText>();
	}

	public void Update()
	{
		Init();
		MUIText text = muielem as MUIText;
		if (text != null)
			text.LateUpdate();
	}
}
