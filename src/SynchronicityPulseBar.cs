/*
 * Plays the TickSuccessChild clip on the pulse animation chosen by index.
 */
using UnityEngine;

public class SynchronicityPulseBar : MonoBehaviour {

    public Animation[] successPulseArray = new Animation[3];

    public void SuccessPulse(int pulseNum)
    {
        successPulseArray[pulseNum].animation.Play("TickSuccessChild");
    }
}
