/*
 * Screen that shows one of twelve localized sync-step messages; its spawn and despawn hooks are
 * empty, so callers drive it through ShowSyncStepText.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenSyncSteps : PoolScreen
{

	/// <summary>
	/// Twelve localized entries, one per step number accepted by ShowSyncStepText; each must hold a
	/// LocalizedStringEntry, as the attribute requires.
	/// </summary>
	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textStep1;
	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textStep2;
	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textStep3;
	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textStep4;
	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textStep5;
	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textStep6;
	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textStep7;
	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textStep8;
	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textStep9;
	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textStep10;
	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textStep11;
	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textStep12;


	

	public MUIText SyncStepText;
	public MUIText StreakFeedback;

	public ScreenSyncSteps()
	{
		depth = new Depth( Depth.DepthEnum.ScreenDepth );
	}

	public override void OnScreenSpawn()
	{
		
	}

	public override void OnDespawn()
	{
		
	}

	/// <summary>
	/// Maps step 1 to textStep1 through step 12 to textStep12 and passes that entry to
	/// SyncStepText. Any other value, including 0 and negatives, leaves the current text unchanged.
	/// </summary>
	public void ShowSyncStepText( int step )
	{
		switch ( step )
		{				
			case 1:				
				// SetText takes the entry reference rather than a resolved string, unlike the
				// SetUnlocalizedText calls on other screens.
				SyncStepText.SetText(textStep1);				
				break;			
			case 2:				
				SyncStepText.SetText(textStep2);				
				break;			
			case 3:				
				SyncStepText.SetText(textStep3);				
				break;			
			case 4:
				SyncStepText.SetText(textStep4);
				break;			
			case 5:
				SyncStepText.SetText(textStep5);
				break;			
			case 6:
				SyncStepText.SetText(textStep6);
				break;			
			case 7:
				SyncStepText.SetText(textStep7);
				break;			
			case 8:
				SyncStepText.SetText(textStep8);
				break;			
			case 9:
				SyncStepText.SetText(textStep9);
				break;			
			case 10:
				SyncStepText.SetText(textStep10);
				break;			
			case 11:
				SyncStepText.SetText(textStep11);
				break;			
			case 12:
				SyncStepText.SetText(textStep12);
				break;
		}
	}
}
