/*
 * Reports a depth span of spacerSize element depths; the default of 25 gives about 0.125.
 */
using UnityEngine;

public class MUIDepthSpacer : MonoBehaviour 
{
	public int spacerSize = 25;
	
	public float GetDepth()
	{
		return 0.0050000004f*(spacerSize);
	}
}
