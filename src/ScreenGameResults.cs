/*
 * Screen placed at the standard screen depth, with spawn and despawn hooks that do nothing.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenGameResults : PoolScreen{

	// Use this for initialization
	public ScreenGameResults(){
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn(){
	}
	
	public override void OnDespawn(){
	}
}
