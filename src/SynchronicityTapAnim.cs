/*
 * Plays a low, medium or high TapGood clip on the tap object at the given index, which must lie
 * within tapArray.
 */
using UnityEngine;

public class SynchronicityTapAnim : MonoBehaviour {
    
    public GameObject[] tapArray = new GameObject[5];

    public void PlayLow(int index)
    {
        tapArray[index].animation.Play("TapGood_low");
    }

    public void PlayMed(int index)
    {
        tapArray[index].animation.Play("TapGood_med");
    }

    public void PlayHigh(int index)
    {
        tapArray[index].animation.Play("TapGood_high");
    }
}
