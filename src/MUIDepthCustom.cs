/*
 * Marker component; the depth and scale tools in MUIDepth skip objects that carry it.
 */
using UnityEngine;

[AddComponentMenu("")]
public class MUIDepthCustom : MonoBehaviour 
{
	public Transform depthReference = null;
	public int depthOffset = 0;
}
