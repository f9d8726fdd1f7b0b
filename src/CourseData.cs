using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object that stores unlock information, minigame tutorial status, 
/// progress on a single course (e.g. Adaptability)
/// </summary>
public class CourseData
{
   //ids of the courses, needed for starting new courses and (with the list of holes) loading the courses
    public const string adaptabilityCourseID = "AD1";
    public const string awarenessCourseID = "AW1";
    public const string attentionCourseID = "AT1";
    public const string intentionCourseID = "IN1";
    public const string synchronicityCourseID = "SY1";   
    public const string invalidCourseID = "INVALID";


    //course ID used as a part of the save key
    public string courseID = string.Empty;

    //a list of information about a the progression on each hole
    public List<HoleProgress> holeData = new List<HoleProgress>();

    // Return the number of holes in this course/game
    public int HoleCount
    {
        get
        {
            return holeData.Count;
        }
    }

    //constructor for the  progress of a single course
    public CourseData(string id)
    {        
        courseID = id;       
    }

    //clear the current list and load all hole progress saved in GameSaveableData
    public void LoadCourseData()
    {
        if (!string.IsNullOrEmpty(courseID))
        {
            string holeJson = string.Empty;
            int currentHoleNumber = 1;
            // get hole by number until we run out of holes or until too many are loaded
            bool loadNext = true;

            while (loadNext)
            {
                holeJson = GameSaveableData.instance.GetHoleProgressString(courseID, currentHoleNumber);
                if (!String.IsNullOrEmpty(holeJson))
                {
                    UpdateHoleProgressData(currentHoleNumber, holeJson);                                
                }else
                {
                    loadNext = false;
                }
				currentHoleNumber++;
            }
            //sort after creating them to correct any errors in saves
            holeData.Sort(new CompareHoleProgress());
        }
    }

    //json contains an unlock status for a single hole
    private void UpdateHoleProgressData(int hole, string json)
    {
        if (!string.IsNullOrEmpty(json))
        {
            //check if exists already, just update current values to keep some data
            for (int i = 0; i < holeData.Count; i++)
            {
                if (holeData[i].holeNumber == hole)
                {
                    holeData[i].FromJSON(json);
                    return;
                }
            }
            //not in list, add as new entry
            holeData.Add(new HoleProgress(courseID, hole, json));
        }
    }

    // Save all progress data in this course to the game's save space
    public void SaveHoleData()
    {
        if (!string.IsNullOrEmpty(courseID))
        {
            //iterate through all holeProgess in this course
            if (holeData.Count > 0)
            {
                for (int i = 0; i < holeData.Count; i++)
                {
                    GameSaveableData.instance.SetHoleProgress(holeData[i]);
                }
            }
        }        
    }

    public bool ContainsHoleNumber(int holeNum)
    {
        for( int i = 0; i < this.holeData.Count; i++ )
        {
            if( this.holeData[i].holeNumber == holeNum )
            {
                return true;
            }
        }
        return false;
    }

    public HoleProgress GetHoleProgress( int holeNum )
    {
        foreach( HoleProgress progress in holeData )
        {
            if ( progress.holeNumber == holeNum )
            {
                return progress;
            }
        }
        // If no number matches, holeNum is treated as a 1-based list position.
        if ( ( holeNum > 0 ) && ( holeNum <= this.holeData.Count ) )
        {
            return this.holeData[holeNum-1];
        }
        Debug.LogWarning( "NO PROGRESS DATA FOR " + this.courseID + " - " + holeNum );        
        return null;        
    }

    /// <summary>
    /// Number of unlocked holes in this course.
    /// </summary>
    /// <returns></returns>
    public int UnlockedHoleCount()
    {
        int count = 0;
        for (int i = 0; i < holeData.Count; i++)
        {
            if (!holeData[i].locked)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Gets the recommended hole to play next.
    /// </summary>
    /// <returns>The recommended hole.</returns>
    public int GetTrainingHole()
    {
        int recommendedHole = 0;
        if (holeData != null)
        {
            int lowestTrophyCount = 5;
            int lowestTropyHoleNumber = 0;

            float lowestScore = 101.0f;
            int lowestScoreHoleNumber = 0;

            for (int i = 0; i < holeData.Count; i++)
            {
                if (!holeData[i].locked)
                {
                    if (holeData[i].score < lowestScore)
                    {
                        lowestScore = holeData[i].score;
                        lowestScoreHoleNumber = holeData[i].holeNumber;
                    }

                    if (holeData[i].trophyCount < lowestTrophyCount)
                    {
                        lowestTrophyCount = holeData[i].trophyCount;
                        lowestTropyHoleNumber = holeData[i].holeNumber;
                    }
                }
            }

            if (lowestTrophyCount < 4)
            {
                recommendedHole = lowestTropyHoleNumber;
            }
            else if (lowestScore < 100.0f)
            {
                recommendedHole = lowestScoreHoleNumber;
            }
            else if (holeData != null && holeData.Count > 0)
            {
                recommendedHole = holeData[UnityEngine.Random.Range(0, holeData.Count)].holeNumber;
            }
            
        }
        return recommendedHole;

    }

    /// <summary>
    /// Updates the competition locks.
    /// </summary>
    public void UpdateCompetitionLocks()
    {
        for (int i = 0; i < holeData.Count; i++)
        {
            if (i == 0)
            {
                holeData[i].locked = false;
            }
            else if (holeData[i - 1].completed)
            {
                holeData[i].locked = false;
            }
        }
    }

    /// <summary>
    /// Update the locks for standard games.
    /// </summary>
    /// <param name="bool: nonpremiumAccount"></param>
    public void UpdateStandardLocks(bool nonpremiumAccount)
    {
        for (int i = 0; i < holeData.Count; i++)
        {
            if (i == 0)
            {
                holeData[i].locked = false;
            }
            else if (holeData[i - 1].trophyCount > 0)
            {
                if (nonpremiumAccount)
                {
                    holeData[i].locked = (holeData[i].holeNumber > GameManager.instance.GetNonPremiumHoleCount(holeData[i].game));
                }
                else
                {
                    holeData[i].locked = false;
                }
            }
            else
            {
                holeData[i].locked = true;
            }
        }        
    }

   
}// cls CourseData
