/*
 * Menu of five training courses. On spawn each course button gets a click handler and a
 * disabled-click handler. A button is disabled and its lock image shown when the account is
 * non-premium and GameManager's flag for that course is not set. A click on an enabled button
 * stores the course as GameManager's current game and then switches the top menu to it. A click on
 * a locked button records an analytics event and runs the helper's locked-content trigger.
 * OnDespawn removes both sets of handlers.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenFreestyleMenu : PoolScreen
{
    public MUIButton buttonAwareness;
	public MUIButton buttonAttention;
	public MUIButton buttonSynchronicity;
	public MUIButton buttonIntention;
	public MUIButton buttonAdaptability;

	public MUIImage lockAttention;
	public MUIImage lockAwareness;
	public MUIImage lockAdaptability;
	public MUIImage lockIntention;
	public MUIImage lockSync;

    public ScreenFreestyleMenu()
    {
        depth = new Depth(Depth.DepthEnum.ScreenDepth);
    }

    public override void OnScreenSpawn()
    {
		// Lock states are computed only here, so a change to the account while the menu is shown
		// appears on the next spawn.
		bool nonPremiumAccount = GameManager.instance.NonpremiumAccount;

        buttonAdaptability.clickCallback += AdaptabilityCallback;
		buttonAttention.clickCallback += AttentionCallback;
		buttonAwareness.clickCallback += AwarenessCallback;
		buttonIntention.clickCallback += IntentionCallback;
		buttonSynchronicity.clickCallback += SynchronicityCallback;

		// for disabled buttons so they can lead players to buy the premium account
		buttonAdaptability.disabledClickCallback += PremiumLockedDialog;
		buttonAttention.disabledClickCallback += PremiumLockedDialog;
		buttonAwareness.disabledClickCallback += PremiumLockedDialog;
		buttonIntention.disabledClickCallback += PremiumLockedDialog;
		buttonSynchronicity.disabledClickCallback += PremiumLockedDialog;

		// The disabled state and lock image use the same condition: a non-premium account with
		// nonpremiumAdaptability false gets a disabled button and a visible lock, while a premium
		// account enables every button and hides every lock.
		buttonAdaptability.SetDisabled(nonPremiumAccount && !GameManager.instance.nonpremiumAdaptability);
		lockAdaptability.gameObject.SetActive(nonPremiumAccount && !GameManager.instance.nonpremiumAdaptability);

		buttonAttention.SetDisabled(nonPremiumAccount && !GameManager.instance.nonpremiumAttention);
		lockAttention.gameObject.SetActive(nonPremiumAccount && !GameManager.instance.nonpremiumAttention);

		buttonAwareness.SetDisabled(nonPremiumAccount && !GameManager.instance.nonpremiumAwareness);
		lockAwareness.gameObject.SetActive(nonPremiumAccount && !GameManager.instance.nonpremiumAwareness);

		buttonIntention.SetDisabled(nonPremiumAccount && !GameManager.instance.nonpremiumIntention);
		lockIntention.gameObject.SetActive(nonPremiumAccount && !GameManager.instance.nonpremiumIntention);

		buttonSynchronicity.SetDisabled(nonPremiumAccount && !GameManager.instance.nonpremiumSynchronicity);
		lockSync.gameObject.SetActive(nonPremiumAccount && !GameManager.instance.nonpremiumSynchronicity);
    }

    public override void OnDespawn()
    {
        buttonAdaptability.clickCallback -= AdaptabilityCallback;
		buttonAttention.clickCallback -= AttentionCallback;
		buttonAwareness.clickCallback -= AwarenessCallback;
        buttonIntention.clickCallback -= IntentionCallback;
		buttonSynchronicity.clickCallback -= SynchronicityCallback;

		buttonAdaptability.disabledClickCallback -= PremiumLockedDialog;
		buttonAttention.disabledClickCallback -= PremiumLockedDialog;
		buttonAwareness.disabledClickCallback -= PremiumLockedDialog;
		buttonIntention.disabledClickCallback -= PremiumLockedDialog;
		buttonSynchronicity.disabledClickCallback -= PremiumLockedDialog;
    }

    /// <summary>
    /// Each course handler sets currentGame before ChangeTopMenuSelection; the four below follow
    /// the same pattern with their own ID and menu state.
    /// </summary>
    void AwarenessCallback()
    {
		GameManager.instance.currentGame = THINQGameID.Awareness;
		GameManager.instance.ChangeTopMenuSelection(GameManager.MenuState.CourseAwareness);
    }

	void AttentionCallback()
	{
		GameManager.instance.currentGame = THINQGameID.Attention;
		GameManager.instance.ChangeTopMenuSelection(GameManager.MenuState.CourseAttention);
	}

	void SynchronicityCallback()
	{
		GameManager.instance.currentGame = THINQGameID.Synchronicity;
		GameManager.instance.ChangeTopMenuSelection(GameManager.MenuState.CourseSynchronicity);
	}

    void IntentionCallback()
    {
		GameManager.instance.currentGame = THINQGameID.Intention;
		GameManager.instance.ChangeTopMenuSelection(GameManager.MenuState.CourseIntention);
    }

	void AdaptabilityCallback()
	{
		GameManager.instance.currentGame = THINQGameID.Adaptability;
		GameManager.instance.ChangeTopMenuSelection(GameManager.MenuState.CourseAdaptability);
	}

	/// <summary>
	/// Hooked only to disabledClickCallback; it logs the click under Subscription:ClickLocked and
	/// then fires the locked non-premium trigger.
	/// </summary>
	void PremiumLockedDialog()
    {
		GA.API.Design.NewEvent("Subscription:ClickLocked");
		UpsightHelper.instance.LockedNonPremiumTrigger();
    }

}
