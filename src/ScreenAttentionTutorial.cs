/*
 * Declares an empty pooled screen at screen depth whose spawn and despawn hooks do nothing.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenAttentionTutorial : PoolScreen
{
	public ScreenAttentionTutorial()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn()
	{
	}

	public override void OnDespawn()
	{
	}
}
