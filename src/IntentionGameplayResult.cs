/*
 * Serializable record of one hole's outcome: hole number, accuracy, time taken, score, three risk
 * levels and the chosen shot anchor.
 */
using UnityEngine;

[System.Serializable]
public class IntentionGameplayResult
{
    public int holeNumber;
    public float accuracy;
    public float timeToImplement;
    public float score;

    public RiskLevel implementedRiskLevel = RiskLevel.None;
    public RiskLevel matchRiskLevel = RiskLevel.None;
    public RiskLevel targetRiskLevel = RiskLevel.None;

    public ShotAnchorType chosenShotAnchor = ShotAnchorType.None;
    /// <summary>
    /// Starts at -1 until a distance is assigned.
    /// </summary>
    public int distance = -1;
}
