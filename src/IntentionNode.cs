/*
 * Plays one of its node animations, picked at random, and disables the others. Enable remembers
 * the chosen animation in workingNode. EnableWithWait then polls that animation's isWorking flag
 * each frame, and this node's own isWorking mirrors it until the animation finishes.
 */
using UnityEngine;
using System.Collections;

public class IntentionNode : MonoBehaviour 
{
    public IntentionNodeType nodeType;
    public IntentionNodeAnimation[] nodeAnimations;
    private IntentionNodeAnimation workingNode;
    public bool isWorking;

    public void Disable()
    {
        foreach(IntentionNodeAnimation anim in nodeAnimations)
        {
            anim.Disable();
        }
    }

    public IEnumerator EnableWithWait()
    {
        isWorking = true;
        Enable();

        if(workingNode != null)
        {
            while(workingNode.isWorking)
            {
                yield return null;
            }
        }

        isWorking = false;
    }

    public void Enable()
    {
        if (nodeAnimations.Length > 0)
        {
            workingNode = null;
            // The int overload of Random.Range excludes the upper bound, so with 3 animations
            // animToPlay is 0, 1 or 2.
            int animToPlay = Random.Range(0, nodeAnimations.Length);

            for (int i = 0; i < nodeAnimations.Length;i++ )
            {
                if(animToPlay == i)
                {
                    nodeAnimations[i].Enable();
                    workingNode = nodeAnimations[i];
                }
                else
                {
                    nodeAnimations[i].Disable();
                }
            }
        }
    }
}
