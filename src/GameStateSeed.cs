/*
 * Defines a serializable seed record for one game state, two value structs that describe a flag
 * and a distraction, and a ScriptableObject that holds a list of seeds. FlagInfo and
 * DistractionInfo are structs, so new arrays of them hold zeroed entries, and assigning one copies
 * its values.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameStateSeed 
{ 

    public int StateNumber;
    public int HoleNumber;
    public int ShotNumber;
    /// <summary>
    /// Defaults: one flag, shown after a 0.5 delay for a 5.0 duration.
    /// </summary>
    public int NumberOfFlags = 1;
    public float FlagDisplayDuration = 5.0f;
    public float FlagDisplayDelay = .5f;
		
    public int NumberOfFalseFlags;
    public string MovingDistractionList;
    public bool HasMovingDistractions;
    public bool HasAnimatedDistractions;
    
    /// <summary>
    /// Outcome states are plain ints here, unlike the ManagedEntryRef outcomes held by
    /// GameStateData.
    /// </summary>
    public int OutcomeState1;
    public int OutcomeState2;
}

public struct FlagInfo 
{
    public int FlagColor;
    public int FlagSize;
    public int FlagWindSpeed;
    public Vector2 FlagLocation;

    public FlagInfo(int color, int size, int speed, Vector2 location)
    {
        this.FlagColor = color;
        this.FlagSize = size;
        this.FlagWindSpeed = speed;
        this.FlagLocation = location;
    }
}

public struct DistractionInfo
{
    public string Type;
    public int DistractionNumber;
    public float DisplayDelay;
    public float DisplayDuration;
    public Vector2 Location;

    public DistractionInfo(string type, int num, float delay, float duration, Vector2 location)
    {
        this.Type = type;
        this.DistractionNumber = num;
        this.DisplayDelay = delay;
        this.DisplayDuration = duration;
        this.Location = location;
    }
}

public class GameStateSeedSet : UnityEngine.ScriptableObject
{
    public List<GameStateSeed> GameStateSeeds;

    public GameStateSeedSet(List<GameStateSeed> GameStateSeeds)
    {
        // The list is stored as given, not copied, so later changes by the caller are seen here.
        this.GameStateSeeds = GameStateSeeds;
    }
}
