/*
 * Start waits a single frame if GameManager's state is still Invalid, otherwise ends at once, and
 * triggers no further work.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class ScreenMainTestInitializer : MonoBehaviour
{
    IEnumerator Start()
    {
        if (GameManager.instance.CurrentState == GameManager.GameState.Invalid)
        {
            yield return null;
        }
        
        yield break;
    }
}
