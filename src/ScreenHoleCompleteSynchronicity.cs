/*
 * Shows the synchronicity score, the consistency and a typical-miss text. The text is chosen by
 * comparing the average size of the fast and slow tap times from GameManager's hole data.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenHoleCompleteSynchronicity : PoolScreen{
	
	[SerializeField] public MUIText text_SynchronicityScore;
	
	[SerializeField] private MUIText text_ConsistencyScore;
	[SerializeField] private MUIText text_TypicalMiss;

	ManagedEntryRef proTip;
	
	// Use this for initialization
	public ScreenHoleCompleteSynchronicity(){
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public void SetupHoleComplete(){
		float thisScore = (float)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.GameScore);
		
		
		float consistency = (float)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.Consistency);
		
		int fastTapCount = (int)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.FastTapCount);
		float fastTapTime = (float)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.FastTapTime);
		
		int slowTapcount = (int)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.SlowTapCount);
		float slowTapTime = (float)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.SlowTapTime);
		
		// With both counts nonzero, it compares absolute averages. Fast 0.6 s over 3 taps gives
		// 0.2 and slow 0.3 s over 2 gives 0.15, so the fast text is chosen, and equal averages
		// pick the third text. A single nonzero count picks its own side, and none picks the third
		// text, so no division by zero happens.
		if(fastTapCount > 0 && slowTapcount > 0)
		{
			float absFast = Mathf.Abs(fastTapTime / fastTapCount);
			float absSlow = Mathf.Abs(slowTapTime / slowTapcount);
			
			if(absFast > absSlow)
			{
				text_TypicalMiss.SetText(239113917);
			}
			else if(absSlow > absFast)
			{
				text_TypicalMiss.SetText(1314289844);
			}
			else
			{
				text_TypicalMiss.SetText(61957930);
			}
		}
		else if(fastTapCount > 0)
		{
			text_TypicalMiss.SetText(239113917);
		}
		else if(slowTapcount > 0)
		{
			text_TypicalMiss.SetText(1314289844);
		}
		else
		{
			text_TypicalMiss.SetText(61957930);
		}
		
		ScreenHoleComplete tempScreen = FindObjectOfType<ScreenHoleComplete>();
		
		if(tempScreen != null)
		{
			tempScreen.ShowRating(GameManager.instance.lastGameTrophyCount);
			StartCoroutine(tempScreen.CountyUpHoleComplete(thisScore, text_SynchronicityScore));
		}

		// Consistency is shown with two decimals, while the score is left to the count-up.
		text_ConsistencyScore.SetUnlocalizedText(consistency.ToString("N2"));

	}

	public override void OnScreenSpawn(){
		SetupHoleComplete();
	}
	
	public override void OnDespawn(){
	}
}
