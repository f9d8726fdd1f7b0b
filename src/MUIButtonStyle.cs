/*
 * Texture set with one field per name from GetButtonModeName, including the toggled-on variants.
 */
using UnityEngine;

public class MUIButtonStyle : MUIButtonStyleBase
{
	public MUITextureAsset Normal;
	public MUITextureAsset Hover;
	public MUITextureAsset Active;
	public MUITextureAsset Disabled;
	public MUITextureAsset ToggledOnNormal;
	public MUITextureAsset ToggledOnHover;
	public MUITextureAsset ToggledOnActive;
	public MUITextureAsset ToggledOnDisabled;
}
