/*
 * Dialog that lists per-hole scores for the game in GameManager.currentGame. OnScreenSpawn marks a
 * dialog as active and builds the title. It hooks both the OK button and GameManager's
 * onCloseDialog event to the same close handler, then picks that game's score list and fills the
 * rows. Closing despawns the persistent screen and clears the dialog flag, and OnDespawn removes
 * both handlers.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu( "" )]
public class ScreenQScoreDialog : PoolScreen
{

	public MUIButton 	OkButton;
	public MUIText title;

	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textAttention;
	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textAwareness;
	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textSynchronicity;
	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textIntention;
	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textAdaptability;
	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textQScore;


	/// <summary>
	/// ShowQScores fills these rows in reverse list order. Each row needs a MUIText on child 0 for
	/// the hole number and on child 1 for the score.
	/// </summary>
	public Transform[] scoresArray = new Transform[20];

	
	/// <summary>
	/// Set in OnScreenSpawn by the game switch; if currentGame matches none of the five cases, it
	/// keeps whatever list it held before.
	/// </summary>
	List<QScoreComponent> tempList;

	public ScreenQScoreDialog()
	{
		depth = new Depth( Depth.DepthEnum.Dialog );
	}

	public override void OnScreenSpawn()
	{
		GameManager.instance.dialogActive = true;

		

		ShowGameName();

		OkButton.clickCallback += DespawnQScoreDialog;
		GameManager.instance.onCloseDialog += DespawnQScoreDialog;

		switch (GameManager.instance.currentGame)
		{		
			case THINQGameID.Adaptability:
				tempList = GameManager.instance.adaptabilityQScoreComponents;
				break;			
			case THINQGameID.Attention:
				tempList = GameManager.instance.attentionQScoreComponents;
				break;			
			case THINQGameID.Awareness:
				tempList = GameManager.instance.awarenessQScoreComponents;
				break;			
			case THINQGameID.Intention:
				tempList = GameManager.instance.intentionQScoreComponents;
				break;			
			case THINQGameID.Synchronicity:
				tempList = GameManager.instance.synchronicityQScoreComponents;
				break;
		}
		
	
		ShowQScores();
	}
	
	public override void OnDespawn()
	{
		OkButton.clickCallback -= DespawnQScoreDialog;
		GameManager.instance.onCloseDialog -= DespawnQScoreDialog;
	}

	void DespawnQScoreDialog()
	{
		ScreenStack.DespawnPersistentScreen<ScreenQScoreDialog>();
		GameManager.instance.dialogActive = false;
	}

	void ShowQScores()
	{
		for (int a = 0; a < scoresArray.Length; a++)
		{
			// Row a shows list entry 19 - a, so the last row gets entry 0. With 5 entries, rows 15
			// to 19 show entries 4 down to 0, and rows 0 to 14 are left as they were.
			int p = 19 - a;

			if(p >= 0 && p < tempList.Count)		
			{
				// Visibility follows the entry's active flag, but both texts are written either
				// way.
				scoresArray[a].gameObject.SetActive(tempList[p].active);
					
				MUIText tempText =  scoresArray[a].GetChild(0).GetComponent(typeof(MUIText)) as MUIText;
				QScoreComponent tempQScore = tempList[p];
				tempText.SetUnlocalizedText(tempQScore.holeNumber.ToString());
				
				tempText = scoresArray[a].GetChild(1).GetComponent(typeof(MUIText)) as MUIText;
				tempText.SetUnlocalizedText(tempList[p].score.ToString());
			}
		}
	}


	/// <summary>
	///  Show game name
	/// </summary>
	void ShowGameName()
	{
		string gameName = string.Empty;

		switch (GameManager.instance.currentGame)
		{
			case THINQGameID.Awareness:
				gameName = textAwareness.Get<LocalizedStringEntry>().GetLocalizedString();
				break;
			case THINQGameID.Attention:
				gameName = textAttention.Get<LocalizedStringEntry>().GetLocalizedString();
				break;
			case THINQGameID.Synchronicity:
				gameName = textSynchronicity.Get<LocalizedStringEntry>().GetLocalizedString();
				break;
			case THINQGameID.Intention:
				gameName = textIntention.Get<LocalizedStringEntry>().GetLocalizedString();
				break;
			case THINQGameID.Adaptability:
				gameName = textAdaptability.Get<LocalizedStringEntry>().GetLocalizedString();
				break;
		}
		
		// The title is the localized game name, a space, then the localized QScore label; a game
		// matching no case leaves the name part empty.
		gameName = gameName + " " + textQScore.Get<LocalizedStringEntry>().GetLocalizedString();
		
		title.SetUnlocalizedText(gameName, false);
	}
}
