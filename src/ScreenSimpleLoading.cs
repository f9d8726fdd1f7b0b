/*
 * Loading screen at loading-screen depth whose spawn and despawn hooks do nothing.
 */
using UnityEngine;

[AddComponentMenu( "" )]
public class ScreenSimpleLoading : PoolScreen
{
	public ScreenSimpleLoading()
	{
		depth = new Depth( Depth.DepthEnum.LoadingScreen );
	}

	public override void OnScreenSpawn()
	{
	}
	
	public override void OnDespawn()
	{
	}
}
