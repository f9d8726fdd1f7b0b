/*
 * Coroutine that waits frame by frame until preseeding finishes. Then, outside release and only if
 * no debug menu or button exists yet, it keeps its root across scene loads and spawns the
 * DebugMenuButton under itself.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class DebugMenuSpawner : MonoBehaviour {

    public IEnumerator Start()
    {
        // wait for preseed
        while(PreseedManager.instance == null)
        {
            yield return 0;
        }
		while(PreseedManager.instance.IsPreseeded() != true)
		{
			yield return 0;
		}

		if(GeneratedBuildData.instance.type == BuildMode.release) {
			yield break;
		}

		if(DebugMenu.instance != null)
		{
			yield break;
		}

		if(DebugMenuButton.instance != null)
		{
			yield break;
		}

		DontDestroyOnLoad(transform.root);
		PoolObject.Spawn("DebugMenuButton", transform.position, Quaternion.identity, transform);
	}
}
