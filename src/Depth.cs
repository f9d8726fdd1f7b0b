using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class is the base container class for all the objects that allow us to provide explicit
/// depth to a gameobject.
/// </summary>
[System.Serializable]
[UseFRGPropertyDrawer("DepthPropertyDrawer")]
public class Depth
{
    /// <summary>
    /// Values are ordered from nearest to farthest. The float depth comes from declaration order,
    /// not from these numbers.
    /// </summary>
    public enum DepthEnum
    {
        DebugDialog = 10, //Hiding system dialog when debug dialog is visible.
        SystemDialog = 20, // system dialogs: no network etc
        LoadingScreen = 30, // loading dialog pops up in front of everything
        Dialog = 40, // most dialogs, progress, other temporals.
        Notification = 43, // a notification system UI
        ProgressIndicator = 47, // there are times when the progress indicator is in front of the background
        ScreenDepthClosest = 50, // circle selection
        ScreenDepthCloser = 60,
        ScreenDepthClose = 70,
        ScreenDepth = 80, // most items appear in the editor with this depth - big,small,deco,small
        ScreenDepthFar = 90,
        ScreenDepthFarther = 100, // huge
        ScreenDepthFarthest = 110,
        BackGroundClose = 120, // background decorations 1
        BackGround = 130, // background decorations 2
        BackGroundFar = 140, // background decorations 3
    }

    /// <summary>
    /// This defaults to ScreenDepth, the depth most editor-placed items use.
    /// </summary>
    public DepthEnum depth = DepthEnum.ScreenDepth;

    public Depth(DepthEnum depth)
    {
        this.depth = depth;
    }

    #region lookups
    private static Dictionary<DepthEnum, float> _depthLookup = null;
    /// <summary>
    /// This is built lazily once and shared by all Depth instances.
    /// </summary>
    private static Dictionary<DepthEnum, float> depthLookup
    {
        get
        {
            if (_depthLookup == null)
            {
                _depthLookup = new Dictionary<DepthEnum, float>();
                int i = 0;
                foreach (DepthEnum depth in System.Enum.GetValues(typeof(DepthEnum)))
                {
                    // Each value maps to its index divided by the value count. With 16 values,
                    // Dialog at index 3 gives 3/16 = 0.1875.
                    _depthLookup[depth] = (float)i / (float)System.Enum.GetValues(typeof(DepthEnum)).Length;
                    i++;
                }
            }
            return _depthLookup;
        }
    }
    #endregion

    /// <summary>
    /// This converts to a float z-depth in the range 0 to 10. Dialog gives 0.1875 * 1000 * 0.01 =
    /// 1.875.
    /// </summary>
    public static implicit operator float(Depth depth)
    {
        float result = 0f;
        if (depthLookup.TryGetValue(depth.depth, out result))
        {
            return result * 1000f * 0.01f;
        }
        Debug.LogError("invalid depth enum " + depth.depth);
        // An unknown enum value logs an error and yields depth 0, the nearest position.
        return result; 
    }
}
