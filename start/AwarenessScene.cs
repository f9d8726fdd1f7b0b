using UnityEngine;

/// <summary>
/// Scene "Course_9Hole_Awareness": the root objects that the Awareness game's code expects to find there.
/// </summary>
public class AwarenessScene
{
	public static void Build()
	{
	}
}
