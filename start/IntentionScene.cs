using UnityEngine;

/// <summary>
/// Scene "Course_9Hole_Intention": the root objects that the Intention game's code expects to find there.
/// </summary>
public class IntentionScene
{
	public static void Build()
	{
	}
}
