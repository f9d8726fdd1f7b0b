using UnityEngine;

public enum TextVAlignment
{
	/// <summary>
	/// Top and Bottom anchor the text to that edge.
	/// </summary>
	Center = 0, // center shows all of the lines
	Top,
	Bottom,	
}
