/*
 * Shows the awareness score and the four flag sub-scores (color, location, size and wind speed)
 * read from GameManager's hole data. The active ScreenHoleComplete supplies the trophy rating and
 * counts the score up.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenHoleCompleteAwareness : PoolScreen{
	
	[SerializeField] public MUIText text_AwarenessScore;
	
	[SerializeField] private MUIText text_FlagColorScore;
	[SerializeField] private MUIText text_FlagLocationScore;
	[SerializeField] private MUIText text_FlagSizeScore;
	[SerializeField] private MUIText text_WindSpeedScore;
	
	// Use this for initialization
	public ScreenHoleCompleteAwareness(){
		depth = new Depth(Depth.DepthEnum.Dialog);
	}
	

	public void SetupHoleComplete(){
		float thisScore = (float)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.GameScore);
		float size = (float)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.FlagSize);
		float color = (float)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.FlagColor);
		float location = (float)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.FlagLocation);
		float windSpeed = (float)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.FlagWindSpeed);

		ScreenHoleComplete tempScreen = FindObjectOfType<ScreenHoleComplete>();
		
		if(tempScreen != null)
		{
			// Without the hole-complete dialog, the score text keeps whatever it already held.
			tempScreen.ShowRating(GameManager.instance.lastGameTrophyCount);
			StartCoroutine(tempScreen.CountyUpHoleComplete(thisScore, text_AwarenessScore));
		}
		
		// Sub-scores are read as floats but shown with N0, so 7.6 displays as 8.
		text_FlagColorScore.SetUnlocalizedText(color.ToString("N0"));
		text_FlagLocationScore.SetUnlocalizedText(location.ToString("N0"));
		text_FlagSizeScore.SetUnlocalizedText(size.ToString("N0"));
		text_WindSpeedScore.SetUnlocalizedText(windSpeed.ToString("N0"));
	}

	public override void OnScreenSpawn(){
		SetupHoleComplete();
	}
	
	public override void OnDespawn(){
	}
}
