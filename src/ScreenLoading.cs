/*
 * While this screen is up, it cycles random Meta protips in MentalKey: fade in, hold five seconds,
 * fade out, then repeat until despawn.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class ScreenLoading : PoolScreen
{
    public MUIText MentalKey;

    public ScreenLoading()
        : base()
    {
        this.depth = new Depth( Depth.DepthEnum.ScreenDepth );
    }


    public override void OnScreenSpawn()
    {
        // The coroutine is started by name, so the string-based StopCoroutine on despawn can stop
        // it.
        StartCoroutine("MentalKeyLooper");
    }

    public override void OnDespawn()
    {
        StopCoroutine("MentalKeyLooper");
    }

    IEnumerator MentalKeyLooper()
    {
        // The loop never ends by itself; it runs until OnDespawn stops the coroutine.
        bool thisIsAHack = true;

        while (thisIsAHack)
        {
            MentalKey.SetText(ThinQUtility.GetRandomProtip(THINQGameID.Meta));
            MentalKey.animation.Play("LoadingFadeIn");

            // Waits frame by frame until the fade-in finishes, so the five-second hold starts only
            // once the tip is fully shown.
            while (MentalKey.animation.isPlaying)
            {
                yield return null;
            }

            yield return new WaitForSeconds(5.0f);
            
            MentalKey.animation.Play("LoadingFadeOut");

            while (MentalKey.animation.isPlaying)
            {
                yield return null;
            }
        }

        yield break;
    }
}
