/*
 * Holds sound IDs and a distraction count. RandomizeSounds shuffles SoundIDs in place by swapping
 * each slot with a random later one.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SynchronicityDistractionList
{
	public int[] SoundIDs;
	public int NumberOfDistractions;

	public void RandomizeSounds()
	{
	    for (int i = 0; i < SoundIDs.Length; i++ )
        {
	        // Range(i, Length) may pick i itself, letting an element stay put, so every order is
	        // equally likely.
	        int newNum = UnityEngine.Random.Range(i,SoundIDs.Length);
	        int temp = SoundIDs[i];
	        SoundIDs[i] = SoundIDs[newNum];
	        SoundIDs[newNum] = temp;
		}
	}
	
}
