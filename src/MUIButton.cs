using System.Reflection;
using UnityEngine;

/// <summary>
/// A button drawn by an image: each mode shows the texture of the style field of that mode's name,
/// or the Normal one where that is empty.
/// </summary>
[AddComponentMenu("")]
public class MUIButton : MUIButtonBase
{
	public MUIImage muiimage;
	public MUIButtonStyle style;

	protected override void UpdateButtonMode()
	{
		if (muiimage == null)
			muiimage = GetComponent<MUIImage>();
		if (muiimage == null || style == null)
			return;

		FieldInfo field = typeof(MUIButtonStyle).GetField(GetButtonModeName());
		MUITextureAsset texture = field != null ? field.GetValue(style) as MUITextureAsset : null;
		muiimage.SetImageTexture(texture != null ? texture : style.Normal);
	}
}
