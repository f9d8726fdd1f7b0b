/*
 * Plays a distraction animation and shows speech-bubble text on the awareness submit screen.
 * Distract moves the object to the z value at ZLayers index 9, plays its Animation and waits until
 * it stops, then moves it to the value at index 0. Each DisplayTextBubble method turns on one
 * bubble and its text object on ScreenAwarenessSubmit.instance, then sets that text from one of
 * the screen's string fields. HideTextBubble forwards to the same screen.
 */
using UnityEngine;
using System.Collections;

public class MovingDistraction : MonoBehaviour 
{
    /// <summary>
    /// Returns whatever Singleton&lt;MovingDistraction&gt;.instance holds.
    /// </summary>
    public static MovingDistraction instance
    {
        get
        {
            return Singleton<MovingDistraction>.instance;
        }
    }

    #region Distraction
    public void Distract()
    {
        StartCoroutine(DoDistraction());
    }

    IEnumerator DoDistraction()
    {
        // Only z is changed here, and x and y keep the current position.
        Vector3 newPos = gameObject.transform.position;
        newPos.z = AwarenessEngine.ZLayers[9];
        gameObject.transform.position = newPos;

        animation.Play();
        // Polled once per frame, so the coroutine resumes one frame after the animation stops.
        while(animation.isPlaying)
        {
            yield return null;
        }

        // Restoring from newPos also resets x and y to their values from before the animation,
        // which undoes any movement the animation made.
        newPos.z = AwarenessEngine.ZLayers[0];
        gameObject.transform.position = newPos;
    }
    #endregion
    
    
    public void DisplayTextBubbleDaPlane() 
    {
        ScreenAwarenessSubmit.instance.leftBubble.SetActive(true);
        ScreenAwarenessSubmit.instance.FeedbackTextLowerLeft.gameObject.SetActive(true);
        ScreenAwarenessSubmit.instance.FeedbackTextLowerLeft.SetText(ScreenAwarenessSubmit.instance.textDaPlane);
    }

    public void DisplayTextBubbleForeLoudLeft() 
    {
        ScreenAwarenessSubmit.instance.leftBubble.SetActive(true);
        ScreenAwarenessSubmit.instance.FeedbackTextLowerLeft.gameObject.SetActive(true);
        ScreenAwarenessSubmit.instance.FeedbackTextLowerLeft.SetText(ScreenAwarenessSubmit.instance.textFORE);
    }

    public void DisplayTextBubbleForeLoudRight() 
    {
        ScreenAwarenessSubmit.instance.rightBubble.SetActive(true);
        ScreenAwarenessSubmit.instance.FeedbackTextLowerRight.gameObject.SetActive(true);
        ScreenAwarenessSubmit.instance.FeedbackTextLowerRight.SetText(ScreenAwarenessSubmit.instance.textFORE);
    }

    public void DisplayTextBubbleForeLoudFar() 
    {
        ScreenAwarenessSubmit.instance.upperBubble.SetActive(true);
        ScreenAwarenessSubmit.instance.FeedbackTextUpperCenter.gameObject.SetActive(true);
        ScreenAwarenessSubmit.instance.FeedbackTextUpperCenter.SetText(ScreenAwarenessSubmit.instance.textFORE);
    }

    /// <summary>
    /// Uses the same right bubble as DisplayTextBubbleForeLoudRight, but with the textFore field
    /// instead of textFORE.
    /// </summary>
    public void DisplayTextBubbleFore() 
    {
        ScreenAwarenessSubmit.instance.rightBubble.SetActive(true);
        ScreenAwarenessSubmit.instance.FeedbackTextLowerRight.gameObject.SetActive(true);
        ScreenAwarenessSubmit.instance.FeedbackTextLowerRight.SetText(ScreenAwarenessSubmit.instance.textFore);
    }

    public void DisplayTextBubbleFiveIron() 
    {
        ScreenAwarenessSubmit.instance.rightBubble.SetActive(true);
        ScreenAwarenessSubmit.instance.FeedbackTextLowerRight.gameObject.SetActive(true);
        ScreenAwarenessSubmit.instance.FeedbackTextLowerRight.SetText(ScreenAwarenessSubmit.instance.textFiveIron);
    }

    public void HideTextBubble()
    {
        ScreenAwarenessSubmit.instance.HideTextBubble();
    }
}
