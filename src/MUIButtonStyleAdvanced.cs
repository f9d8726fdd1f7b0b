/*
 * Like MUIButtonStyle, but each button state refers to a GameObject asset reference instead of a
 * texture, plus a playNormalEffect flag that defaults to false.
 */
using UnityEngine;

public class MUIButtonStyleAdvanced : MUIButtonStyleBase
{

	public bool playNormalEffect = false;
	
	/// <summary>
	/// Every state reference is marked with RequireType for GameObject.
	/// </summary>
	[RequireType(typeof(GameObject))]
	public AssetManagerRef Normal;
	
	[RequireType(typeof(GameObject))]
	public AssetManagerRef Hover;
	
	[RequireType(typeof(GameObject))]
	public AssetManagerRef Active;
	
	[RequireType(typeof(GameObject))]
	public AssetManagerRef Disabled;
	
	[RequireType(typeof(GameObject))]
	public AssetManagerRef ToggledOnNormal;
	
	[RequireType(typeof(GameObject))]
	public AssetManagerRef ToggledOnHover;
	
	[RequireType(typeof(GameObject))]
	public AssetManagerRef ToggledOnActive;
	
	[RequireType(typeof(GameObject))]
	public AssetManagerRef ToggledOnDisabled;
	
}
