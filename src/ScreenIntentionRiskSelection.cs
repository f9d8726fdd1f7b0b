/*
 * Pooled screen offering three risk buttons whose clicks go straight to IntentionManager's
 * matching high, medium and low handlers. The screen itself holds no state.
 */
using UnityEngine;


[AddComponentMenu("")]
public class ScreenIntentionRiskSelection : PoolScreen
{
    public MUIButton highRisk;
    public MUIButton mediumRisk;
    public MUIButton lowRisk;

    public ScreenIntentionRiskSelection()
        : base()
    {
        this.depth = new Depth( Depth.DepthEnum.ScreenDepth );
    }

    
    public override void OnScreenSpawn()
    {
        // The handlers are methods of the IntentionManager instance current at spawn; the despawn
        // removal only matches if that same instance is still current.
        highRisk.clickCallback += IntentionManager.instance.HandleRiskSelectionHigh;
        mediumRisk.clickCallback += IntentionManager.instance.HandleRiskSelectionMedium;
        lowRisk.clickCallback += IntentionManager.instance.HandleRiskSelectionLow;
    }
    
    public override void OnDespawn()
    {
        highRisk.clickCallback -= IntentionManager.instance.HandleRiskSelectionHigh;
        mediumRisk.clickCallback -= IntentionManager.instance.HandleRiskSelectionMedium;
        lowRisk.clickCallback -= IntentionManager.instance.HandleRiskSelectionLow;
    }
}
