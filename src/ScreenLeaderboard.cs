/*
 * Shows a ten-row leaderboard for one game ID, plus an eleventh "your score" row beneath it. The
 * rows are spawned once, on the first spawn of this instance. Data arrives through
 * GameManager.onSetupLeaderboard, which routes to SetupLeaderboardData and then
 * UpdateLeaderboardData. Two data sources are handled: Q leaderboards use the per-game rank and
 * per-row player IDs, while the competition board uses competitionPlayerDetails and shows a
 * holes-completed column.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenLeaderboard : PoolScreen
{
    public const int LEADERBOARD_SIZE = 10;

    public bool showQLeaderboards;
    public GameObject HoleCompletedText;
    public GameObject QLeaderboardPrefab;
	bool leaderboardsAreCreated = false;

    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textYourScore;

    public float startOffset = 5.0f;
    public float verticalSeparationValue = 50.0f;

    /// <summary>
    /// One element per top-ten row plus one final element, reserved for the player's own score row.
    /// </summary>
    ElementQLeaderboardElement[] qLeaderboardElements = new ElementQLeaderboardElement[LEADERBOARD_SIZE + 1];

    public ScreenLeaderboard()
        : base()
    {
        this.depth = new Depth( Depth.DepthEnum.ScreenDepth );
    }


    public override void OnScreenSpawn()
    {
        GameManager.instance.onSetupLeaderboard += SetupLeaderboardData;

		if( leaderboardsAreCreated == false )
		{
			// Rows are laid out top-down from startOffset 5 with separation 50. Row 0 sits at y =
			// 5*50*0.01 = 2.5, each next row is 0.5 lower, and row 9 sits at -2.0. The extra 0.5
			// drop at index 10 puts the score row at -5.5*0.5 = -2.75, leaving a gap. startOffset
			// is consumed here, which is why the leaderboardsAreCreated guard matters.
			for( int i = 0; i < qLeaderboardElements.Length; ++i )
			{
        		PoolRef qLeaderboardElement = new PoolRef();

                ElementQLeaderboardElementEntry elementEntry = new ElementQLeaderboardElementEntry();
        		qLeaderboardElement = elementEntry.SpawnPrefab();
                qLeaderboardElements[i] = qLeaderboardElement.gameObject.GetComponent<ElementQLeaderboardElement>();
                
                // Falls back to this screen's own transform when root is null.
                qLeaderboardElement.transform.parent = root != null ? root.transform : transform;
        		
                Vector3 position = qLeaderboardElement.transform.localPosition;
        		position.x = 0.0f;
                position.z = -0.1f;
                
                if(i == LEADERBOARD_SIZE)
                {
                    startOffset -= 0.5f;
                }
            	position.y = startOffset * verticalSeparationValue * 0.01f;
        		qLeaderboardElement.transform.localPosition = position;
                
                startOffset--;
			}
            leaderboardsAreCreated = true;
		}
    }

    public void SetupLeaderboardData(int leaderboardGameID, bool qLeaderboards)
    {
        showQLeaderboards = qLeaderboards;
        UpdateLeaderboardData(leaderboardGameID);
    }
	
	
	
	public bool UpdateLeaderboardData(int leaderboardGameID)
	{
		string playerName = string.Empty;
        string rank = string.Empty;
        string score = string.Empty;
        string holesCompleted = string.Empty;
        int playerID = -1;
        int playerRank = -1;

        // Any rank that fails to parse becomes -1, which highlights no competition row and keeps
        // the score row hidden unless the Meta Q board is shown.
        string rankData = showQLeaderboards ? LeaderboardManager.instance.rank[leaderboardGameID] : LeaderboardManager.instance.competitionPlayerDetails.rank;
        if (!int.TryParse(rankData, out playerRank))
        {
            playerRank = -1;
        }
        HoleCompletedText.SetActive(!showQLeaderboards);

        //If This is False it means you have no Leaderboard Data. Hide The Leaderboard in this case.
        bool hasData = LeaderboardManager.instance.leaderboards[leaderboardGameID].Count >= LEADERBOARD_SIZE;
        // With fewer than ten entries, all eleven rows, including the score row, are hidden and
        // the method returns false before any row is filled.
        foreach (ElementQLeaderboardElement element in qLeaderboardElements)
        {
            element.gameObject.SetActive(hasData);
        }
        if(!hasData)
        {
            return false;
        }

        for( int i = 0; i <= LEADERBOARD_SIZE - 1; ++i )
    	{
            rank = LeaderboardManager.instance.leaderboards[leaderboardGameID][i].rank;
			playerName = LeaderboardManager.instance.leaderboards[leaderboardGameID][i].name;
            score = LeaderboardManager.instance.leaderboards[leaderboardGameID][i].score;
            holesCompleted = LeaderboardManager.instance.leaderboards[leaderboardGameID][i].holesCompleted;
            if (showQLeaderboards)
            {
                playerID = LeaderboardManager.instance.leaderboards[leaderboardGameID][i].id;
            }
            else
            {
                //it doesn't keep the player ID with the rest of the data, but it does track it separately, so only match the player ID on the player elements
                playerID = LeaderboardManager.instance.competitionPlayerDetails.id;
            }
            
            // Rows with an empty name show dashes instead of the stored score and holes.
            if (string.IsNullOrEmpty(playerName))
            {
                playerName = "---";
                score = "--";
                holesCompleted = "--";
            }

            holesCompleted = showQLeaderboards ? string.Empty : holesCompleted;
            bool isHighlighted = false;
            // Rows are never highlighted on the Meta Q board. Otherwise the Average board, once
            // the handicap is unlocked, matches on player ID. The competition board matches by
            // position, so a player rank of 3 highlights row i = 2. Q boards below Average also
            // match on player ID.
            if (!(leaderboardGameID == (int)THINQGameID.Meta && showQLeaderboards))
            {
                if (GameManager.instance.QHandicapUnlocked && leaderboardGameID == (int)THINQGameID.Average)
                {
                    isHighlighted = GameManager.instance.playerID == playerID ? true : false;
                }
                else if (!showQLeaderboards)
                {
                    isHighlighted = i == playerRank - 1 ? true : false;
                }
                else if (leaderboardGameID < (int)THINQGameID.Average)
                {
                    isHighlighted = GameManager.instance.playerID == playerID ? true : false;
                }
            }

            qLeaderboardElements[i].Refresh(rank, playerName, score, holesCompleted, isHighlighted);
    	}

        ElementQLeaderboardElement yourScore = qLeaderboardElements[qLeaderboardElements.Length - 1];
        bool isShowingCompetitionScore = leaderboardGameID == (int)THINQGameID.Meta && showQLeaderboards;
        // The score row appears when the player ranks below the top ten, for example at rank 14,
        // or always on the Meta Q board.
        if (playerRank > LEADERBOARD_SIZE || isShowingCompetitionScore)
		{
            if (isShowingCompetitionScore)
            {
                yourScore.gameObject.SetActive(true);
                //Q-Score: (grand cumulative Q)
                float qScore = (float)GameManager.instance.GetHoleCompleteData(HoleCompleteIndex.GameScore);
                // Scores of 100 or more show no decimals and others show two, so 250.4 becomes
                // "250" and 42.5 becomes "42.50"; the N format also adds the culture's group
                // separators.
                string formatter = qScore >= 100f ? "N0" : "N2";
                score = qScore.ToString(formatter);
                rank = LeaderboardManager.instance.rank[leaderboardGameID];
            }
            else if (leaderboardGameID < (int)THINQGameID.Average && showQLeaderboards)
            {
                yourScore.gameObject.SetActive(true);
                score = GameManager.instance.GetQScore((THINQGameID)leaderboardGameID).ToString();
                rank = LeaderboardManager.instance.rank[leaderboardGameID];
            }
            else if(!showQLeaderboards)
            {
                yourScore.gameObject.SetActive(true);
                score = LeaderboardManager.instance.competitionPlayerDetails.score;
                holesCompleted = LeaderboardManager.instance.competitionPlayerDetails.holesCompleted.ToString();
                rank = LeaderboardManager.instance.competitionPlayerDetails.rank;
            }
            else
            {
                // The remaining case is a Q board at Average or above, other than Meta; it shows
                // the handicap string, and the row is visible only if the handicap is unlocked.
                yourScore.gameObject.SetActive(GameManager.instance.QHandicapUnlocked);
                score = GameManager.instance.GetQHandicapString();
                rank = LeaderboardManager.instance.rank[leaderboardGameID];
            }
            yourScore.Refresh(rank, textYourScore, score, holesCompleted, true);
        }
        else
        {
            yourScore.gameObject.SetActive(false);
        }
		
		
		// This line is reached only when at least LEADERBOARD_SIZE entries exist, so here it
		// evaluates to true.
		return LeaderboardManager.instance.leaderboards[leaderboardGameID].Count > 0;
	}
	


    public override void OnDespawn()
    {
        GameManager.instance.onSetupLeaderboard -= SetupLeaderboardData;
    }
}
