/*
 * Fills the adaptability result screen with the score, penalties, bonuses and total time from
 * GameManager's hole data, and asks the active ScreenHoleComplete to show the trophy rating and
 * count the score up.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenHoleCompleteAdaptability : PoolScreen{
	
	[SerializeField] public MUIText AdapatibiltyScoreText;
	[SerializeField] private MUIText PenaltiesText;
	[SerializeField] private MUIText BonusesText;
	[SerializeField] private MUIText TotalTimeText;
	
	// Use this for initialization
	public ScreenHoleCompleteAdaptability(){
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public void SetupHoleComplete(){
		float thisScore = (float)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.GameScore);
		int penalties = (int)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.Penalties);
		int bonus = (int)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.Bonuses);
		float totalTime = (float)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.TotalTime);


		ScreenHoleComplete tempScreen = FindObjectOfType<ScreenHoleComplete>();
		
		if(tempScreen != null)
		{
			tempScreen.ShowRating(GameManager.instance.lastGameTrophyCount);
			// The score is rounded to a whole number and finished with N0. The count-up first
			// waits 1.67 s, so the raw score set just below stays visible until then.
			StartCoroutine(tempScreen.CountyUpHoleComplete(Mathf.RoundToInt(thisScore), AdapatibiltyScoreText, "N0"));
		}

		AdapatibiltyScoreText.SetUnlocalizedText(thisScore.ToString());
		PenaltiesText.SetUnlocalizedText(penalties.ToString());
		BonusesText.SetUnlocalizedText(bonus.ToString());
		TotalTimeText.SetUnlocalizedText(totalTime.ToString("N2"));
	}

	public override void OnScreenSpawn(){
		SetupHoleComplete();
	}
	
	public override void OnDespawn(){
	}
}
