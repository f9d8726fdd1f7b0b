/*
 * Shows the intention result: the score through ScreenHoleComplete's count-up, accuracy as a
 * percentage, and the intended and implemented risk as localized texts chosen by RiskLevel. When
 * the implemented risk differs from the match risk, a separate text replaces the implemented-risk
 * text.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenHoleCompleteIntention : PoolScreen{
	
	[SerializeField] public MUIText text_IntentionScore;
	
	[SerializeField] private MUIText text_Accuracy;
	[SerializeField] private MUIText text_IntendedRisk;
	[SerializeField] private MUIText text_ImplementedRisk;
	
	// Use this for initialization
	public ScreenHoleCompleteIntention(){
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public void SetupHoleComplete(){
		float thisScore = (float)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.GameScore);
		float accuracy = (float)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.Accuracy);
		// Risk values come back as numbers and are cast through int to RiskLevel.
		RiskLevel inRisk = (RiskLevel)(int)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.IntendedRisk);
		RiskLevel outRisk = (RiskLevel)(int)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.ImplementedRisk);
		RiskLevel matchRisk = (RiskLevel)(int)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.MatchRisk);
		bool playerCheated = false;
		int intentionGameRiskInTextIndex = 0;
		int intentionGameRiskOutTextIndex = 0;

		// playerCheated only changes which text the implemented-risk line shows.
		if(outRisk != matchRisk)
		{
			playerCheated = true;
		}

		ScreenHoleComplete tempScreen = FindObjectOfType<ScreenHoleComplete>();
		
		if(tempScreen != null)
		{
			tempScreen.ShowRating(GameManager.instance.lastGameTrophyCount);
			StartCoroutine(tempScreen.CountyUpHoleComplete(thisScore, text_IntentionScore));
		}
		
		// Accuracy is scaled by 100 before display, e.g. 0.8731 shows as 87.31.
		text_Accuracy.SetUnlocalizedText((accuracy * 100.0f).ToString("N2"));

		// Only High, Medium and Low set an id; any other intended value leaves 0, which is passed
		// to SetText unchanged.
		switch (inRisk)
		{
		case RiskLevel.High:
			intentionGameRiskInTextIndex = 1263980147;
			break;
		case RiskLevel.Medium:
			intentionGameRiskInTextIndex = 899439628;
			break;
		case RiskLevel.Low:
			intentionGameRiskInTextIndex = 1458210553;
			break;
		}
		text_IntendedRisk.SetText(intentionGameRiskInTextIndex);

		// Uses the same ids as the intended risk for High, Medium and Low, and also maps None to
		// an id of its own.
		switch (outRisk)
		{
		case RiskLevel.High:
			intentionGameRiskOutTextIndex = 1263980147;
			break;
		case RiskLevel.Medium:
			intentionGameRiskOutTextIndex = 899439628;
			break;
		case RiskLevel.Low:
			intentionGameRiskOutTextIndex = 1458210553;
			break;
		case RiskLevel.None:
			intentionGameRiskOutTextIndex = 1972637879;
			break;

		}
		if (playerCheated)
		{
			text_ImplementedRisk.SetText(1995173910);
		}
		else
		{
			text_ImplementedRisk.SetText(intentionGameRiskOutTextIndex);
		}
	}

	public override void OnScreenSpawn(){
		SetupHoleComplete();
	}
	
	public override void OnDespawn(){
	}
}
