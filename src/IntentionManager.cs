using UnityEngine;

/// <summary>
/// The Intention game's manager in the course scene. Only what the risk pieces and the risk
/// selection screen use is here; the game itself is not written yet.
/// </summary>
public class IntentionManager : MonoBehaviour
{
	public static IntentionManager instance
	{
		get
		{
			return Singleton<IntentionManager>.instance;
		}
	}

	public Sprite riskLevelLowSprite;
	public Sprite riskLevelMediumSprite;
	public Sprite riskLevelHighSprite;

	/// <summary>
	/// The risk the player chose last on ScreenIntentionRiskSelection.
	/// </summary>
	public RiskLevel selectedRiskLevel = RiskLevel.None;

	public void HandleRiskSelectionHigh()
	{
		selectedRiskLevel = RiskLevel.High;
	}

	public void HandleRiskSelectionMedium()
	{
		selectedRiskLevel = RiskLevel.Medium;
	}

	public void HandleRiskSelectionLow()
	{
		selectedRiskLevel = RiskLevel.Low;
	}
}
