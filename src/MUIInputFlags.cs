using System;

/// <summary>
/// How an input element takes part in dragging; MUISystem sends drags to the nearest element, the
/// pressed one or one of its parents, that is draggable.
/// </summary>
[Flags]
public enum MUIInputFlags
{
	None = 0,
	DraggableHorizontal = 1,
	DraggableVertical = 2,
}
