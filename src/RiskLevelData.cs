/*
 * Pairs a risk level with a shape and a number. SpriteString clamps shapeNum to 1–5 in place and
 * returns the shape name, an underscore, then the number.
 */
using UnityEngine;

[System.Serializable]
public struct RiskLevelData
{
    public RiskLevel level;
    public RiskShape shape;
    public int shapeNum;

    public string SpriteString
    {
        get
        {
            shapeNum = Mathf.Clamp(shapeNum, 1, 5);
            return shape.ToString() + "_" + shapeNum.ToString();
        }
    }
}
