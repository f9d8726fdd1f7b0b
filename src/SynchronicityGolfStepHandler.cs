/*
 * Shows a row of golf swing step sprites plus one large sprite, and moves a highlight across them
 * as time passes. SetupGolfStepTiming splits a total time into equal slices. Each NextGolfStep
 * call moves at most one step forward once the given time reaches the end of the current slice,
 * and tells the ScreenSyncSteps screen which step is shown. Show spawns that screen and must run
 * before NextGolfStep; Hide removes it.
 */
using UnityEngine;
using p31.thinqjson3;

public class SynchronicityGolfStepHandler : MonoBehaviour
{
    public SpriteRenderer[] golfSteps = new SpriteRenderer[12];
    public SpriteRenderer largeGolfStep;

    public Color preStepColor;
    public Color currentStepColor;
    public Color postStepColor;

    private int currentGolfStep = 0;
    /// <summary>
    /// Length of one step's slice, in the same units as the total passed to SetupGolfStepTiming.
    /// </summary>
    private float golfStepTime = 0.0f;
    internal ScreenSyncSteps steps;


    void Start()
    {
        for (int i = 0; i < golfSteps.Length; i++)
        {
            golfSteps[i].color = preStepColor;
        }

        if(golfSteps.Length > 0)
        {
            largeGolfStep.sprite = golfSteps[0].sprite;
        }
        Hide();
    }

    public void SetupGolfStepTiming(float totalTime)
    {
        currentGolfStep = 0;
        // For example, a total of 24 over 12 steps gives 2 per step.
        golfStepTime = totalTime / golfSteps.Length;
        for (int i = 0; i < golfSteps.Length; i++)
        {
            golfSteps[i].color = preStepColor;
        }

        if (golfSteps.Length > 0)
        {
            largeGolfStep.sprite = golfSteps[0].sprite;
        }
    }

    public void NextGolfStep(double aTime)
    {
        if (currentGolfStep < golfSteps.Length)
        {
            // The first call lights step 1 whatever the time.
            if (currentGolfStep == 0)
            {
                currentGolfStep = 1;
                steps.ShowSyncStepText(currentGolfStep);
                golfSteps[currentGolfStep - 1].color = currentStepColor;
            }
            else if (aTime >= (currentGolfStep * golfStepTime))
            {
                currentGolfStep++;
                steps.ShowSyncStepText(currentGolfStep);
                if (golfSteps.Length >= currentGolfStep)
                {
                    largeGolfStep.sprite = golfSteps[currentGolfStep - 1].sprite;
                }

                golfSteps[currentGolfStep - 1].color = currentStepColor;
            }
        }
    }

    public void Show()
    {
        for (int i = 0; i < golfSteps.Length; i++)
        {
            golfSteps[i].gameObject.SetActive(true);
        }

        largeGolfStep.gameObject.SetActive(true);

		ScreenStack.SpawnPersistentScreen<ScreenSyncSteps>();
		// The screen is looked up after spawning, and NextGolfStep relies on this reference.
		steps = Object.FindObjectOfType<ScreenSyncSteps>();
        steps.ShowSyncStepText(currentGolfStep);
    }

    public void Hide()
    {
        for (int i = 0; i < golfSteps.Length; i++)
        {
            golfSteps[i].gameObject.SetActive(false);
        }

        largeGolfStep.gameObject.SetActive(false);
		ScreenStack.DespawnPersistentScreen<ScreenSyncSteps>();
    }
}
