/*
 * Synchronicity tutorial screen at screen depth whose spawn and despawn hooks are empty.
 */
using UnityEngine;

[AddComponentMenu( "" )]
public class ScreenSynchronicityTutorial : PoolScreen
{
	public ScreenSynchronicityTutorial()
	{
		depth = new Depth( Depth.DepthEnum.ScreenDepth );
	}

	public override void OnScreenSpawn()
	{	
	}
	
	public override void OnDespawn()
	{
	}
}
