using UnityEngine;

/// <summary>
/// Something the player presses, drags and lets go of; StatusType names those three steps.
/// </summary>
public class DraggableItem : MonoBehaviour
{
	public enum StatusType
	{
		Pressed,
		Being_Dragged,
		Released,
	}
}
