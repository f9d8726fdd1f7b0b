/*
 * Loading screen that shows a random localized tip and swaps it for another random one every four
 * seconds until despawned.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("")]
public class ScreenPreloader : PoolScreen
{
	public MUIText text_loading;
	[RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef[] loadingStrings;

    public ScreenPreloader()
    {
        depth = new Depth(Depth.DepthEnum.LoadingScreen);
    }

    public override void OnScreenSpawn()
    {
        // With no strings configured the text is left as is and no rotation starts.
        if (loadingStrings.Length > 0)
        {
            text_loading.SetText(GetRandomLoadingText());
            StartCoroutine(LoadingRoutine());
        }
    }

    public override void OnDespawn()
    {
        StopAllCoroutines();
    }

    IEnumerator LoadingRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(4f);
            text_loading.SetText(GetRandomLoadingText());
        }
    }

    ManagedEntryRef GetRandomLoadingText()
    {
        // The int overload excludes the upper bound, so the index stays within the array.
        return loadingStrings[UnityEngine.Random.Range(0, loadingStrings.Length)];
    }
}
