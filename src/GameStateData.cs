/*
 * Holds the runtime settings for one shot, built from an AwarenessShotEntry: display timing,
 * distraction switches, outcome references, and arrays sized for challenge, answer and false
 * flags. The constructor caps real plus false flags at five. The marker and hole numbers are
 * derived from the state number.
 */
using UnityEngine;

public class GameStateData 
{
    // Member Variables
	private int m_stateNumber = 1;
	
	public int ShotNumber;
	private int numberOfFlags = 1;
	public float FlagDisplayDuration;
	public float FlagDisplayDelay;
	
	private int numberOfFalseFlags;
	public bool HasMovingDistractions;
	public bool HasAnimatedDistractions;
    public string MovingDistractionList;
    public DistractionInfo[] FalseFlags;
    public DistractionInfo[] MovingObjects;
    public DistractionInfo[] AnimatedObjects;
    public FlagInfo[] ChallengeFlags;
    public FlagInfo[] AnswerFlags;
    public float BonusTimeLimit = 8.0f;
    public double TimeToSubmit;

    public ManagedEntryRef OC1;
    public ManagedEntryRef OC2;

    public GameStateData(AwarenessShotEntry awarenessShotEntry)
    {
        StateNumber = awarenessShotEntry.stateNumber;
        FlagDisplayDelay = awarenessShotEntry.flagDisplayDelay;
        FlagDisplayDuration = awarenessShotEntry.flagDisplayDuration;
        MovingDistractionList = awarenessShotEntry.movingDistractionList;
        
        // With zero or fewer flags in the entry, numberOfFlags stays 1, and ChallengeFlags and
        // AnswerFlags stay null.
        if (awarenessShotEntry.numberOfFlags > 0)
        {
            numberOfFlags = awarenessShotEntry.numberOfFlags;
            ChallengeFlags = new FlagInfo[numberOfFlags];
            AnswerFlags = new FlagInfo[numberOfFlags];
        }

        // Example: 3 flags and 4 false flags exceed 5, so the false flags become 2. With 6 or more
        // real flags the result goes negative, and the array allocation below would throw.
        if ((numberOfFlags + awarenessShotEntry.numberOfFalseFlags) <= 5)
        {
            numberOfFalseFlags = awarenessShotEntry.numberOfFalseFlags;
        }
        else
        {
            numberOfFalseFlags = 5 - numberOfFlags;
        }

        FalseFlags = new DistractionInfo[numberOfFalseFlags];

        HasMovingDistractions = awarenessShotEntry.hasMovingDistractions;
        HasAnimatedDistractions = awarenessShotEntry.hasAnimatedDistractions;
        OC1 = awarenessShotEntry.outcomeState1;
        OC2 = awarenessShotEntry.outcomeState2;


    }

	public int StateNumber
	{
		get 
		{
			return m_stateNumber;
		}
		
		set 
		{
			m_stateNumber = value;
		}
	}
	
	public int StateMarkerNumber
	{
		get
		{
			// States above 36 map back onto 1 to 36, so state 40 gives 4; only one subtraction is
			// made, so state 80 gives 44.
			if (m_stateNumber > 36)
			{
				return (m_stateNumber - 36);
			}
			else
			{
				return m_stateNumber;
			}
		}
		// This setter stores the raw state number, not a marker number.
		set
		{
			m_stateNumber = value;
		}
	}
	
	public int HoleNumber
	{
		get
		{
			// The division is integer division before FloorToInt, giving four states per hole:
			// states 1 to 4 are hole 1 and 33 to 36 are hole 9. Hole values 10 to 18 and above 19
			// drop 9 (state 37 gives 1), and 19 drops 10 to give 9.
			int holeNum = Mathf.FloorToInt((StateNumber - 1) / 4) + 1;
			if (holeNum == 19)
			{		
				holeNum -= 10;
			}
			else if (holeNum > 9)
			{
				holeNum -= 9;
			}
			return holeNum;
		}
	}
	
	public int NumberOfFlags()
	{
		return numberOfFlags;
	}
	
	public int NumberOfFalseFlags()
	{
		return numberOfFalseFlags;
	}
}
