/*
 * Shows the attention score, missed matches and combos from GameManager's hole data, using the
 * active ScreenHoleComplete for the trophy rating and for the score count-up with its default N2
 * final format.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenHoleCompleteAttention : PoolScreen{
	
	[SerializeField] public MUIText text_AttentionScore;
	
	[SerializeField] private MUIText text_MatchesMissed;
	[SerializeField] private MUIText text_Combos;

	ManagedEntryRef proTip;
	
	// Use this for initialization
	public ScreenHoleCompleteAttention(){
		depth = new Depth(Depth.DepthEnum.Dialog);
	}

	public void SetupHoleComplete(){
		float thisScore = (float)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.GameScore);
		int matchesMissed = (int)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.MatchesMissed);
		int combos = (int)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.Combos);

		// With no ScreenHoleComplete present, the rating and score text stay unset while the other
		// two fields still fill.
		ScreenHoleComplete tempScreen = FindObjectOfType<ScreenHoleComplete>();
		
		if(tempScreen != null)
		{
			tempScreen.ShowRating(GameManager.instance.lastGameTrophyCount);
			StartCoroutine(tempScreen.CountyUpHoleComplete(thisScore, text_AttentionScore));
		}

		text_MatchesMissed.SetUnlocalizedText(matchesMissed.ToString());
		text_Combos.SetUnlocalizedText(combos.ToString());
	}

	public override void OnScreenSpawn(){
		SetupHoleComplete();
	}
	
	public override void OnDespawn(){
	}
}
