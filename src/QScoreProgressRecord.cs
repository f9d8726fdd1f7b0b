/*
 * Serializable per-player progress record. For each of five games it keeps a component score and a
 * running mean and standard deviation of game scores, and Qscore is the sum of the five
 * components. GenerateUploadData builds the next record: it copies the previous one, takes player,
 * game, score and date from the new result, computes the new component score from the old
 * statistics, and updates the mean and deviation. It writes the results back through
 * UpdateScoring. The Get methods and UpdateScoring choose slot 1 to 5 by GameID.
 */
using System;
using UnityEngine;

[System.Serializable]	
public class QScoreProgressRecord  
{
    public THINQGameID GameID;
	/// <summary>
	/// Defaults to the time of construction. gameDate exposes it as a string in
	/// ThinQUtility.MySQLDateFormatString.
	/// </summary>
	public System.DateTime DatePlayed = System.DateTime.Now;
	public int playerID;
	public float score;
	public string gameData = string.Empty;
	public int gameCount;
    public int Qscore;
    public int ComponentScore1;
    public int ComponentScore2;
    public int ComponentScore3;
    public int ComponentScore4;
    public int ComponentScore5;
    public float mean1;
    public float mean2;
    public float mean3;
    public float mean4;
    public float mean5;
    public float stdev1;
    public float stdev2;
    public float stdev3;
    public float stdev4;
    public float stdev5;

    /// <summary>
    /// Int view of GameID; a number with no matching enum member is stored without any check.
    /// </summary>
    public int gameID
    {
       get
       {
           return (int)GameID;
       }
       set
       {
           GameID = (THINQGameID)value;
       }
    }

	public string gameDate
    {
       get
       {
           return DatePlayed.ToString(ThinQUtility.MySQLDateFormatString);
       }
       set
       {
           // ParseExact throws FormatException when the string does not match the format. A null
           // provider means the current culture is used.
           DatePlayed = DateTime.ParseExact(value, ThinQUtility.MySQLDateFormatString, null);
       }
    }

    /// <summary>
    /// The lowercase componentScore properties only forward to the matching ComponentScore fields.
    /// </summary>
    public int componentScore1
    {
        get
        {
            return ComponentScore1;
        }
        set
        {
            ComponentScore1 = value;
        }
    }

    public int componentScore2
    {
        get
        {
            return ComponentScore2;
        }
        set
        {
            ComponentScore2 = value;
        }
    }

    public int componentScore3
    {
        get
        {
            return ComponentScore3;
        }
        set
        {
            ComponentScore3 = value;
        }
    }

    public int componentScore4
    {
        get
        {
            return ComponentScore4;
        }
        set
        {
            ComponentScore4 = value;
        }
    }

    public int componentScore5
    {
        get
        {
            return ComponentScore5;
        }
        set
        {
            ComponentScore5 = value;
        }
    }

    /// <summary>
    /// The three getters share one mapping: Attention 1, Awareness 2, Synchronicity 3, Intention 4,
    /// Adaptability 5. Any other GameID returns 0.
    /// </summary>
    public float GetStandardDeviation()
    {
        float stdev = 0.0f;

        switch (GameID)
        {
            case THINQGameID.Attention:
                stdev = stdev1;
                break;
            case THINQGameID.Awareness:
                stdev = stdev2;
                break;
            case THINQGameID.Synchronicity:
                stdev = stdev3;
                break;
            case THINQGameID.Intention:
                stdev = stdev4;
                break;
            case THINQGameID.Adaptability:
                stdev = stdev5;
                break;
        }

        return stdev;
    }

    public float GetMean()
    {
        float mean = 0.0f;

        switch (GameID)
        {
            case THINQGameID.Attention:
                mean = mean1;
                break;
            case THINQGameID.Awareness:
                mean = mean2;
                break;
            case THINQGameID.Synchronicity:
                mean = mean3;
                break;
            case THINQGameID.Intention:
                mean = mean4;
                break;
            case THINQGameID.Adaptability:
                mean = mean5;
                break;
        }

        return mean;
    }

    public int GetComponentScore()
    {
        int compScore = 0;

        switch (GameID)
        {
            case THINQGameID.Attention:
                compScore = ComponentScore1;
                break;
            case THINQGameID.Awareness:
                compScore = ComponentScore2;
                break;
            case THINQGameID.Synchronicity:
                compScore = ComponentScore3;
                break;
            case THINQGameID.Intention:
                compScore = ComponentScore4;
                break;
            case THINQGameID.Adaptability:
                compScore = ComponentScore5;
                break;
        }

        return compScore;
    }

    /// <summary>
    /// Writes into the current game's slot only, then recomputes Qscore from all five slots, so the
    /// other games' scores carry over. Example: components 10, 20, 0, 5, 0 with Attention updated
    /// to 15 give Qscore 40.
    /// </summary>
    private void UpdateScoring(int compScore, float mean, float stdev)
    {
        switch (GameID)
        {
            case THINQGameID.Attention:
                stdev1 = stdev;
                mean1 = mean;
                ComponentScore1 = compScore;
                break;
            case THINQGameID.Awareness:
                stdev2 = stdev;
                mean2 = mean;
                ComponentScore2 = compScore;
                break;
            case THINQGameID.Synchronicity:
                stdev3 = stdev;
                mean3 = mean;
                ComponentScore3 = compScore;
                break;
            case THINQGameID.Intention:
                stdev4 = stdev;
                mean4 = mean;
                ComponentScore4 = compScore;
                break;
            case THINQGameID.Adaptability:
                stdev5 = stdev;
                mean5 = mean;
                ComponentScore5 = compScore;
                break;
        }

        Qscore = ComponentScore1 + ComponentScore2 + ComponentScore3 + ComponentScore4 + ComponentScore5;
    }

    /// <summary>
    /// The result is always added to the existing component. Under 10 games it grows by the rounded
    /// raw score. From 10 games on it grows by z = (score - mean) / stdev, scaled as (500 + 100z) /
    /// K, ceilinged and clamped to 1..100, where K is gameCount capped at 100. Example: mean 50,
    /// stdev 10, score 60 and 20 games give z 1, so (500 + 100) / 20 = 30 is added.
    /// </summary>
    public int UpdatedComponentScore(int componentScore, float gameScore, float gameCount, float mean, float stdev)
    {
        int component = 0;

        if (gameCount < 10.0f)
        {
            component = componentScore + Mathf.RoundToInt(gameScore);
        }
        else
        {
            float z = (gameScore - mean) / stdev;

            float K = gameCount;
            if (gameCount > 100.0f)
            {
                K = 100.0f;
            }

            // With K at 100, z 0 adds 5, and z of -5 or lower gives 0 or less and clamps to 1.
            int compScore = Mathf.CeilToInt((500.0f + (100.0f * z)) / K);
            compScore = Mathf.Clamp(compScore, 1, 100);

            component = componentScore + compScore;
        }


        return component;
    }


    /// <summary>
    /// Copies every stored field of previousQScore, which must not be null.
    /// </summary>
    public void Duplicate(QScoreProgressRecord previousQScore)
    {
        GameID = previousQScore.GameID;
        DatePlayed = previousQScore.DatePlayed;
        playerID = previousQScore.playerID;
        score = previousQScore.score;
        gameData = previousQScore.gameData;
        gameCount = previousQScore.gameCount;
        Qscore = previousQScore.Qscore;
        ComponentScore1 = previousQScore.ComponentScore1;
        ComponentScore2 = previousQScore.ComponentScore2;
        ComponentScore3 = previousQScore.ComponentScore3;
        ComponentScore4 = previousQScore.ComponentScore4;
        ComponentScore5 = previousQScore.ComponentScore5;
        mean1 = previousQScore.mean1;
        mean2 = previousQScore.mean2;
        mean3 = previousQScore.mean3;
        mean4 = previousQScore.mean4;
        mean5 = previousQScore.mean5;
        stdev1 = previousQScore.stdev1;
        stdev2 = previousQScore.stdev2;
        stdev3 = previousQScore.stdev3;
        stdev4 = previousQScore.stdev4;
        stdev5 = previousQScore.stdev5;
    }

    public static QScoreProgressRecord GenerateUploadData(ThinQGameScoreRecord game, QScoreProgressRecord previousQScore)
    {
        QScoreProgressRecord uploadData = new QScoreProgressRecord();

        uploadData.Duplicate(previousQScore);
        uploadData.playerID = game.playerID;
        uploadData.GameID = game.gameID;
        uploadData.score = game.score;
        uploadData.DatePlayed = game.DatePlayed;


        // These reads come after GameID is set from the game, so they use the slot of the game
        // just played.
        float currentStdev = uploadData.GetStandardDeviation();
        float currentMean = uploadData.GetMean();
        int currentGameCount = uploadData.gameCount;
        int currentComponentScore = uploadData.GetComponentScore();
        
        // The component update uses the mean, deviation and count from before this game is added.
        int newComponentScore = uploadData.UpdatedComponentScore(currentComponentScore, game.score, currentGameCount, currentMean, currentStdev);
        
        // Turns the sample deviation back into a sum of squared deviations, stdev² × (n − 1). With
        // n 0 this is -stdev², but the else branch below never uses it.
        float varianceStat = (currentStdev * currentStdev) * ((float)currentGameCount - 1);
        // gameCount is one counter for the whole record and goes up on every call, whatever the
        // GameID.
        currentGameCount += 1;
        
        float newMean = 0.0f, newStdev = 0.0f;
        if (currentGameCount > 1)
        {
            // Running update: mean += (x − mean) / n, and the squared sum grows by (x − old
            // mean)(x − new mean). Example: 4 games, mean 50, stdev 10, new score 60 give sum 300,
            // new mean 52, sum 300 + 10 × 8 = 380, stdev √(380 / 4) ≈ 9.75.
            newMean = currentMean + (game.score - currentMean) / (float)currentGameCount;
            varianceStat += ((float)game.score - currentMean) * ((float)game.score - newMean);
            newStdev = Mathf.Sqrt(varianceStat / ((float)currentGameCount - 1));
        }
        else
        {
            // On the first game the mean is the score itself and the deviation is 0.
            newMean = game.score;
            newStdev = 0.0f;
        }

        uploadData.gameCount = currentGameCount;

        uploadData.UpdateScoring(newComponentScore, newMean, newStdev);

        return uploadData;

    }


}
