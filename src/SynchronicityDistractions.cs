using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SynchronicityDistractions : MonoBehaviour
{
    public SoundControl soundControl;
    public SynchronicityDistractionList[] Distractions;
    int CurrentDistractionsID;

    public float tickVolume = .05f;
    public float distractionVolume = 1.0f;

    private float distractionSoundDelay;
    private float quietDuration;

    float totalDistractionDuration;
    int numberOfDistractions;
    
    public void StartDistractionLoop(int holeNum, float roundLength)
    {
				
		// Hole numbers start at 1. Each hole needs its own Distractions entry.
		CurrentDistractionsID = holeNum - 1;

		//find the number of distractions that will actually be played
		//that way, there are a consistent number of talking sounds through the batches of holes

		totalDistractionDuration = 0;

		if (Distractions[CurrentDistractionsID].SoundIDs.Length > 0)
		{		
			Distractions[CurrentDistractionsID].RandomizeSounds();
					
			// The count is this round's own copy: the sound that brings the sum to roundLength and
			// those after it are left out of the round and of the sum.
			numberOfDistractions = Distractions[CurrentDistractionsID].NumberOfDistractions;
			for (int ii = 0; ii < numberOfDistractions; ii++)
			{				
				totalDistractionDuration +=  soundControl.GameSounds[ Distractions[CurrentDistractionsID].SoundIDs[ ii ] ].length;

				if (totalDistractionDuration >= roundLength)
				{
					totalDistractionDuration -= soundControl.GameSounds[ Distractions[CurrentDistractionsID].SoundIDs[ ii ] ].length;
					numberOfDistractions = ii;
				}
			}

			//get the quiet (no distraction) duration
			quietDuration = roundLength - 3 - totalDistractionDuration; //the 3 is the ball drop delay, which is a guess
			
			//add in a spacing for each distraction
			//the 1 second is to adjust for the ball drop 1 second delay which is a guess
			distractionSoundDelay = (quietDuration / numberOfDistractions) + 1 - 3;

			StartCoroutine(DistractionLoop());
		}
    }
   
    IEnumerator DistractionLoop()
    {
        //play distraction sounds
        for ( int i = 0; i < numberOfDistractions; i ++)
        {          
			
			float volume;

			if (Distractions[CurrentDistractionsID].SoundIDs[i] == (int)SynchronicitySoundEffects.TICK_TOCK)
			{
				volume = tickVolume;
			}
			else
			{
				volume = distractionVolume;
			} 
			
			StartCoroutine( soundControl.Play( Distractions[CurrentDistractionsID].SoundIDs[ i ], distractionSoundDelay, volume ) );

			// After the first sound, each wait is the gap share plus this sound's length.
			distractionSoundDelay = quietDuration / numberOfDistractions;
			distractionSoundDelay += soundControl.GameSounds[Distractions[CurrentDistractionsID].SoundIDs[i]].length;
			
			yield return new WaitForSeconds(distractionSoundDelay);

		}
    }
}
