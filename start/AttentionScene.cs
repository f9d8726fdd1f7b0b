using UnityEngine;

/// <summary>
/// Scene "Course_9Hole_Attention_Green": the root objects that the Attention game's code expects to find there.
/// </summary>
public class AttentionScene
{
	public static void Build()
	{
	}
}
