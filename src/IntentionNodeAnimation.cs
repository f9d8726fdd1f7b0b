/*
 * Shows a set of objects and plays a set of legacy Animation components together. isWorking tracks
 * whether any of those animations is still playing. Enable activates the objects and starts
 * DoAnimation. Disable hides everything, stops the animations and clears both flags. IntentionNode
 * reads isWorking to know when the chosen animation is done.
 */
using UnityEngine;
using System.Collections;

public class IntentionNodeAnimation : MonoBehaviour 
{
    public Animation[] nodeAnimations;
    public GameObject[] nodeObjects;
    public bool isActive;
    public bool isWorking;

    void Start()
    {
        Disable();
        isActive = false;
    }

    public void Disable()
    {
        foreach(GameObject nodeObj in nodeObjects)
        {
            nodeObj.SetActive(false);
        }

        for (int i = 0; i < nodeAnimations.Length; i++)
        {
            nodeAnimations[i].Stop();
            nodeAnimations[i].gameObject.SetActive(false);
        }
        isActive = false;
        isWorking = false;
    }
    
    public void Enable()
    {
        isActive = true;
        isWorking = true;

        foreach(GameObject nodeObj in nodeObjects)
        {
            nodeObj.SetActive(true);
        }

        StartCoroutine(DoAnimation());
    }

    IEnumerator DoAnimation()
    {
        isWorking = true;
        // With no animations the loop is skipped and isWorking is cleared at once.
        if (nodeAnimations.Length > 0)
        {
            for (int i = 0; i < nodeAnimations.Length; i++)
            {
                nodeAnimations[i].gameObject.SetActive(true);
                nodeAnimations[i].Play();
            }

            while (isWorking)
            {
                // The coroutine yields before it checks, so isWorking stays true for at least one
                // frame after Play. It turns false on the first frame in which none is playing.
                yield return null;

                isWorking = false;
                for (int i = 0; i < nodeAnimations.Length; i++)
                {
                    if(nodeAnimations[i].isPlaying)
                    {
                        isWorking = true;
                    }
                }
            }
        }
        isWorking = false;
    }
}
