/*
 * Holds the data for one round: the scheduled ticks, the player's recorded taps, the tick gaps
 * that are hidden or silent, and the scores computed from them. The Tempo setter keeps
 * tickTimeStep in line with the tempo, and taps are appended in call order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using p31.thinqjson3;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;

[System.Serializable]
public class SynchronicityTap
{
    public double tapTime;
    /// <summary>
    /// Stays -1 unless AddTap is given a frame.
    /// </summary>
    public int tapFrame = -1;
}

[System.Serializable]
public class SynchronicityTick
{
    public double tickTime;
    public double tickActualTime;
    public double tickCalculatedTime;
    public int tickFrame = -1;

    public override string ToString()
    {
        // Diff is the actual time minus the calculated time.
        return string.Format("Time = " + tickTime + ", Calculated = " + tickCalculatedTime + ", Actual = " + tickActualTime + ", Diff = " + (tickActualTime - tickCalculatedTime), new object[0]);
    }
}

[System.Serializable]
public class TickGap
{
	public int startTick;
	public int tickDuration;
}

public class SynchronicityResult
{
    public SynchronicityTick[] ticks;
    public TickGap[] invisibleTicks;
    public TickGap[] silentTicks;

    public float[] SilenceGaps;
    public List<SynchronicityTap> taps = new List<SynchronicityTap>();
    /// <summary>
    /// Seconds per tick, set by the Tempo setter. It stays 0 until Tempo is assigned, because the
    /// default of 72 on m_tempo never runs the setter.
    /// </summary>
    public float tickTimeStep;
    public float accuracy;
    public float standardDeviation;
    public int extraTaps;

    public int tickCount = 44;

    private float m_tempo = 72;

    public float Tempo
    {
        set
        {
            m_tempo = value;

            // For example, 72 gives 60 / 72 ≈ 0.833, and 0 gives a step of 0 instead of dividing
            // by zero.
            if (m_tempo != 0)
                tickTimeStep = 60.0f / m_tempo;
            else
                tickTimeStep = 0.0f;
        }
        get
        {
            return m_tempo;
        }
    }

    public void AddTap(double time, int frame)
    {
        SynchronicityTap newTap = new SynchronicityTap();
        newTap.tapTime = time;

        newTap.tapFrame = frame;
        AddTap(newTap);
    }

    public void AddTap(SynchronicityTap tap)
    {
        taps.Add(tap);
    }
}
