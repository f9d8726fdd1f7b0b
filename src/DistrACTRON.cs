/*
 * Starts moving-object and photographer distractions and counts how many are still running in
 * RunningDistractions. Each start path raises the counter first, and a coroutine lowers it once
 * the object's legacy Animation stops playing, so callers can poll the counter until it returns to
 * zero. Moving objects are started with SendMessage("Distract"). The photographer is moved to a
 * per-hole marker and plays a clip named after the hole.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class DistracTRON : MonoBehaviour 
{
    //Event Attributes
    [SerializeField]
    GameObject[] MovingObjects;
    [SerializeField]
    Transform[] PhotographerMarkers;
    [SerializeField]
    GameObject PhotographerDistraction;

    //Member Variables
    public int RunningDistractions;
	
	/// <summary>
	/// Adds one count and one delayed Invoke for each entry of moving, but only when MovingObjects
	/// is not empty. The entries' contents are not used, and each invoke picks an object at random,
	/// so two entries may start the same object.
	/// </summary>
	public void StartMovingDistractions(DistractionInfo[] moving, float delay)
    {
		for (int i = 0; i < moving.Length; i++)
        {
            if (MovingObjects.Length > 0)
            {
                RunningDistractions++;
                Invoke("randomMovingObject", delay);
            }
        }
    }

    public void StartMovingDistractions(string moving, float delay)
    {
        int num = -1;
        List<int> movingList = new List<int>();
        if (moving != null && moving.Length > 0)
        {
            for (int i = 0; i < moving.Length; i++)
            {
                // Each character is read as one digit; index 0 and digits at or beyond
                // MovingObjects.Length are skipped. Example: "0 2x5" with four objects keeps only
                // 2. Only one object is then started, chosen at random, so a repeated digit is
                // more likely to be chosen.
                if (int.TryParse(moving[i].ToString(), out num) && num < MovingObjects.Length && num > 0)
                {
                    movingList.Add(num);
                }
            }
            if (movingList.Count > 0)
            {
                RunningDistractions++;
                // This path raises RunningDistractions; StartMovingObjectWithDelay lowers it when the animation ends.
                StartCoroutine(StartMovingObjectWithDelay(MovingObjects[movingList[UnityEngine.Random.Range(0, movingList.Count)]], delay));
            }
        }
    }

    IEnumerator StartMovingObjectWithDelay(GameObject movingObject, float delay)
    {
        yield return new WaitForSeconds(delay);
        movingObject.SendMessage("Distract");
        // Waiting one frame before polling keeps the loop from ending before the animation has
        // begun.
        yield return null; //the animation takes a frame to start.
        while (movingObject.animation.isPlaying)
        {
            yield return null;
        }
        RunningDistractions--;
    }

    /// <summary>
    /// Holes below 1 start nothing and leave the counter as it is. Holes above the marker count
    /// still raise it, and RunStateDistraction lowers it again at once.
    /// </summary>
    public void StartStateDistractions(DistractionInfo stateDistraction, int hole)
    {
        string stateDistractionName = "Distraction_Damian_hole " + hole;
		
        if (hole >= 1)
        {
            RunningDistractions++;
			StartCoroutine(RunStateDistraction(hole, stateDistractionName, stateDistraction.DisplayDelay, stateDistraction.DisplayDuration));
        }
    }

    IEnumerator RunStateDistraction(int hole, string anim, float delay, float duration)
    {
        if (hole > 0 && hole <= PhotographerMarkers.Length)
        {
            yield return new WaitForSeconds(delay);

            PhotographerDistraction.SetActive(true);
            // The marker's position, rotation and scale go to the parent of
            // PhotographerDistraction, so that object needs a parent transform.
            PhotographerDistraction.transform.parent.transform.position = PhotographerMarkers[hole - 1].position;
            PhotographerDistraction.transform.parent.transform.rotation = PhotographerMarkers[hole - 1].rotation;
            PhotographerDistraction.transform.parent.transform.localScale = PhotographerMarkers[hole - 1].localScale;
            PhotographerDistraction.animation.Play(anim);

            while (PhotographerDistraction.animation.isPlaying)
            {
                yield return null;
            }
            PhotographerDistraction.SetActive(false);
            RunningDistractions--;
        }
        else
        {
            RunningDistractions--;
            yield break;
        }
    }
	
	private void randomMovingObject()
	{
		StartCoroutine(DoRandomMovingObject());
	}
	
	/// <summary>
	/// Starts a random moving distraction and waits until its animation has finished.
	/// </summary>
	IEnumerator DoRandomMovingObject()
	{
        // Int bounds exclude the maximum, giving an index from 0 to Length - 1.
        GameObject randomMovingObject = MovingObjects[UnityEngine.Random.Range(0, MovingObjects.Length)];
        randomMovingObject.SendMessage("Distract");
		yield return null; //the animation takes a frame to start. 
		while(randomMovingObject.animation.isPlaying)
		{
			yield return null;
		}
		RunningDistractions--;
	}
}
