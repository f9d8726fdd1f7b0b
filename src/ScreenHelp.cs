/*
 * Screen at screen depth that holds a title, a list and a back button, with empty spawn and
 * despawn hooks.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenHelp:PoolScreen{

	public MUIText title;
	public MUIList list;
	public MUIButton button_back;

	// Use this for initialization
	public ScreenHelp(){
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn(){
	}
	
	public override void OnDespawn(){
	}
}
