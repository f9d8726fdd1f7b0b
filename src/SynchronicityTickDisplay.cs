/*
 * Draws one tick marker and, once the player taps, a tap marker positioned along it by timing
 * offset. ShowTick draws the normal or last-tick sprite, squashes pre-ticks, and hides invisible
 * ordinary ticks shortly after showing them. ShowTap colours the tap by accuracy or offset and
 * plays particle effects based on the engine's current streak; HideTap clears the tap and the
 * effects.
 */
using System;
using System.Collections;
using UnityEngine;

public class SynchronicityTickDisplay : MonoBehaviour
{
    public int tickIndex = -1;
    public int tapIndex = -1;

    public bool silent;
    public bool invisible;
    public bool lastTick;
    public bool preTick;
    public bool isAccurate;

    internal double tickTime;
    internal bool incoming;
    internal bool outgoing;

    /// <summary>
    /// Pre-ticks use tickPreSize, which is the normal size squashed to 0.75 in y.
    /// </summary>
    private Vector3 tickPreSize;
    private Vector3 tickSize;


    private SynchronicityGameEngine engine;
    [SerializeField]
    private SpriteRenderer tickRenderer;
    [SerializeField]
    private SpriteRenderer tapRenderer;

    [SerializeField]
    private ParticleSystem particleHigh;
    [SerializeField]
    private ParticleSystem particleMed;
    [SerializeField]
    private ParticleSystem particleLow;

    [SerializeField]
    private Sprite tickSprite;
    [SerializeField]
    private Sprite lastTickSprite;





    // Use this for initialization
    void Start()
    {
        tickIndex = -1;
        tapIndex = -1;

        silent = false;
        preTick = false;
        lastTick = false;
        isAccurate = false;

        tickSize = new Vector3(1, 1, 1);

        tickPreSize = tickSize;
        tickPreSize.y = 0.75f;
        tickRenderer.enabled = false;
        tapRenderer.enabled = false;

        // ShowTap reads colours and the streak from the engine, so the engine must be found before
        // any tap is shown.
        if (engine == null)
        {
            engine = FindObjectOfType<SynchronicityGameEngine>();
        }
    }

    public void ShowTick(bool isSilent, bool isInvisible)
    {
        this.silent = isSilent;
        this.invisible = isInvisible;

        ShowTick();

        // Pre-ticks and the last tick stay visible even when marked invisible.
        if (!preTick && !lastTick && this.invisible)
        {
            StartCoroutine(HideTickForSilence());
        }
    }

    public void ShowTick()
    {
        tickRenderer.enabled = true;
        if (lastTick)
        {
            tickRenderer.sprite = lastTickSprite;
        }
        else
        {
            tickRenderer.sprite = tickSprite;
        }

        if (preTick)
        {
            tickRenderer.transform.localScale = tickPreSize;
        }
        else
        {
            tickRenderer.transform.localScale = tickSize;
        }

    }

    IEnumerator HideTickForSilence()
    {
        // Leaves the invisible tick showing for a random 0.15 to 0.25 seconds before hiding it.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.15f, 0.25f));
        tickRenderer.enabled = false;
    }

    public void HideTick()
    {
        tickRenderer.enabled = false;
    }

    public void ShowTap(float timeRange, float timeOffset, bool accurate)
    {
        tapRenderer.enabled = true;
        isAccurate = accurate;
        if (isAccurate)
        {
            tapRenderer.color = engine.accurateColor;

            int streak = engine.GetStreakCounter();

            // A streak of 45 or more plays the high effect, 25 to 44 plays the medium and low
            // effects together, 10 to 24 plays only the low one, and below 10 plays none.
            if (streak >= 45)
            {
                particleHigh.renderer.particleSystem.Play();
            }
            else if (streak >= 25)
            {
                particleMed.renderer.particleSystem.Play();
                particleLow.renderer.particleSystem.Play();
            }
            else if (streak >= 10)
            {
                particleLow.renderer.particleSystem.Play();
            }

        }
        else
        {
            // A quarter of timeRange splits inaccurate taps into bands: with a timeRange of 0.4,
            // offsets up to 0.1 get the close colour, up to 0.3 the medium colour, and anything
            // beyond that the fail colour.
            float middleRange = timeRange * 0.25f;

            if (Mathf.Abs(timeOffset) <= middleRange)
            {
                tapRenderer.color = engine.closeColor;
            }
            else if (Mathf.Abs(timeOffset) <= timeRange - middleRange)
            {
                tapRenderer.color = engine.mediumColor;
            }
            else
            {
                tapRenderer.color = engine.failColor;
            }
        }

        Vector3 pos = new Vector3(0, 0, 0);

        if (timeRange != 0)
        {
            // Maps an offset of one full timeRange to half a unit: an offset of 0.2 with a range
            // of 0.4 gives 0.25, and offsets at or past the range clamp to ±0.475. A zero range
            // leaves the tap centred.
            pos.x = 0.5f * (timeOffset / timeRange);
        }

        pos.x = Mathf.Clamp(pos.x, -0.475f, 0.475f);
        tapRenderer.transform.localPosition = pos;
    }

    public void HideTap(bool fade)
    {
        tapRenderer.enabled = false;
        // Stops and clears all three effects, whichever ones were played.
        particleHigh.renderer.particleSystem.Stop();
        particleMed.renderer.particleSystem.Stop();
        particleLow.renderer.particleSystem.Stop();

        particleHigh.renderer.particleSystem.Clear();
        particleMed.renderer.particleSystem.Clear();
        particleLow.renderer.particleSystem.Clear();
    }
}
