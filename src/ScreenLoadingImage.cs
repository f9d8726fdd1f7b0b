/*
 * Pooled loading-image screen with no behaviour of its own: it only sets ScreenDepth, and its
 * hooks are empty.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenLoadingImage : PoolScreen
{
    public ScreenLoadingImage()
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
