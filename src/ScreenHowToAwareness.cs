/*
 * Pooled how-to screen with empty spawn and despawn hooks; unlike its sibling screens it takes the
 * LoadingScreen depth rather than ScreenDepth.
 */
using UnityEngine;


[AddComponentMenu("")]
public class ScreenHowToAwareness : PoolScreen
{
    public ScreenHowToAwareness()
        : base()
    {
        this.depth = new Depth( Depth.DepthEnum.LoadingScreen );
    }


    public override void OnScreenSpawn()
    {
        
    }
    
    public override void OnDespawn()
    {
        
    }
}
