using UnityEngine;

/// <summary>
/// Font metrics shared by texts: every character is characterWidth wide and every line lineHeight
/// high, in local units.
/// </summary>
public class MUIFontStyle : ScriptableObject
{
	public float characterWidth = 0.1f;
	public float lineHeight = 0.2f;
}
