/*
 * Bounds component whose Init finds the MUIBase on the same object and stores it in muielem,
 * logging an error if there is none.
 */
using UnityEngine;

[AddComponentMenu("")]
[ExecuteInEditMode]
[RequireComponent(typeof(BoxCollider))]
public class MUIElementBounds : MUIBoundsBase
{
	public override void Init()
	{
		if(muielem == null)
		{
			muielem = (MUIBase)GetComponent(typeof(MUIBase));
			
			if(muielem == null)
			{
				GeneratedPlugin.DebugLogError("There should be a MUIBase.");
				return;
			}
		}
	}
}
