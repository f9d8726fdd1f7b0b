using UnityEngine;

/// <summary>
/// Holds a group of elements at a place on the screen; while anchorToMouse is set the group follows the
/// pointer, keeping its depth.
/// </summary>
[AddComponentMenu("")]
public class MUIScreenAnchor : MonoBehaviour
{
	public bool anchorToMouse;

	void Update()
	{
		if (!anchorToMouse)
			return;
		Vector3 pointer = MUISystem.instance.camera.ScreenToWorldPoint(InputEx.mousePosition);
		transform.position = new Vector3(pointer.x, pointer.y, transform.position.z);
	}
}
