using UnityEngine;

/// <summary>
/// Scene "Course_9Hole_Adaptability": the root objects that the Adaptability game's code expects to find there.
/// </summary>
public class AdaptabilityScene
{
	public static void Build()
	{
	}
}
