/*
 * Opens ScreenExampleMain through ScreenStack when the scene starts, then ends the Start coroutine
 * after one frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[AddComponentMenu("")]
public class ScreenExampleInitializer : MonoBehaviour
{
	IEnumerator Start()
    {
        ScreenStack.ChangeScreen<ScreenExampleMain>(true, true);

        yield return 0;
    }
}
