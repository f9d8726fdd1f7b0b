/*
 * Pooled how-to screen for Adaptability whose one control, the legend button, opens the legend
 * screen and initialises it. The click handler is attached on spawn and detached on despawn, so
 * repeated spawns of a pooled instance don't stack handlers.
 */
using UnityEngine;


[AddComponentMenu("")]
public class ScreenHowToAdaptability : PoolScreen
{
	public MUIButton LegendButton;
	
	ScreenAdaptabilityLegend adaptabilityLegend;
	
    public ScreenHowToAdaptability()
        : base()
    {
        this.depth = new Depth( Depth.DepthEnum.ScreenDepth );
    }


    public override void OnScreenSpawn()
    {
        LegendButton.clickCallback += LegendCallback;
    }
    
    public override void OnDespawn()
    {
        LegendButton.clickCallback -= LegendCallback;
    }
    
    void LegendCallback()
    {
        // The legend screen is requested before the lookup below, and the found instance is cached
        // so later clicks skip the scene search and only call Init again.
        ScreenStack.ChangeScreen<ScreenAdaptabilityLegend>();

        if(adaptabilityLegend == null)
        {
            adaptabilityLegend = (ScreenAdaptabilityLegend)FindObjectOfType(typeof(ScreenAdaptabilityLegend));
        }
        
        adaptabilityLegend.Init();
    }
}
