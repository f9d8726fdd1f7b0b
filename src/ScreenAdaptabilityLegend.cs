/*
 * Shows the penalty legend for sand, water and dead ends, using values read from the adaptability
 * manager. Init decides whether Back, which returns to ScreenHowToAdaptability, or Continue, which
 * calls StartGameForReal, is shown. Init must run before Continue is pressed, because it is what
 * sets the manager.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenAdaptabilityLegend : PoolScreen
{
	public MUIButton ButtonBack;

	public MUIButton ButtonContinue;

	public MUIText SandText;

	public MUIText WaterText;

	public MUIText DeadEndText;

	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef SandTextRef;

	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef WaterTextRef;

	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef DeadEndTextRef;

	private AdaptabilityGameManager manager;

	public ScreenAdaptabilityLegend()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn()
	{
		ButtonBack.clickCallback += BackCallback;
		ButtonContinue.clickCallback += ContinueCallback;
	}

	public override void OnDespawn()
	{
		ButtonBack.clickCallback -= BackCallback;
		ButtonContinue.clickCallback -= ContinueCallback;
	}

	/// <summary>
	/// Exactly one of the two buttons is visible. A null argument falls back to finding a manager
	/// in the scene, and each label receives its penalty with a leading "-", such as "-5".
	/// </summary>
	public void Init(AdaptabilityGameManager newManager = null, bool continueButton = true)
	{
		ButtonBack.gameObject.SetActive(!continueButton);
		ButtonContinue.gameObject.SetActive(continueButton);
		if (newManager == null)
		{
			manager = (AdaptabilityGameManager)Object.FindObjectOfType(typeof(AdaptabilityGameManager));
		}
		else
		{
			manager = newManager;
		}
		WaterText.SetText(WaterTextRef, "-" + manager.waterPenalty);
		SandText.SetText(SandTextRef, "-" + manager.sandPenalty);
		DeadEndText.SetText(DeadEndTextRef, "-" + manager.deadEndPenalty);
	}

	private void BackCallback()
	{
		ScreenStack.ChangeScreen<ScreenHowToAdaptability>();
	}

	private void ContinueCallback()
	{
		manager.StartGameForReal();
	}
}
