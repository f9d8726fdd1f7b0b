using UnityEngine;

/// <summary>
/// Scene "Course_9Hole_Synchronicity": the root objects that the Synchronicity game's code expects to find there.
/// </summary>
public class SynchronicityScene
{
	public static void Build()
	{
	}
}
