/*
 * Tournament bracket screen at screen depth with no spawn or despawn work.
 */
using UnityEngine;

[AddComponentMenu( "" )]
public class ScreenScreenTournamentBracket : PoolScreen
{
	public ScreenScreenTournamentBracket()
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
