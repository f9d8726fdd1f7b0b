/*
 * Pooled how-to screen with no behaviour of its own: it only sets ScreenDepth, and its spawn and
 * despawn hooks are empty.
 */
using UnityEngine;


[AddComponentMenu("")]
public class ScreenHowToSynchronicity : PoolScreen
{
    public ScreenHowToSynchronicity()
        : base()
    {
        this.depth = new Depth( Depth.DepthEnum.ScreenDepth );
    }


    public override void OnScreenSpawn()
    {
        
    }
    
    public override void OnDespawn()
    {
        
    }
}
