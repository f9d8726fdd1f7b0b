using UnityEngine;

/// <summary>
/// Determine the current ratio (landscape 16:9, 5:3 etc.)
/// Based upon the screen width and height we can determine 
/// the ratio of the screen dynamically
/// </summary>
public class CameraSizeHelper : MonoBehaviour {

    
    #region DELEGATES
    public delegate void CameraSizeChange(ScreenRatio newRatio);
    #endregion


    #region EVENTS
    public event CameraSizeChange onCameraSizeChange;
    #endregion


    #region VARIABLES
    private CameraSize[] camSizes;
    private int lastScreenWidth = 0;
    private int lastScreenHeight = 0;
    private bool resolutionChanged;
    private ScreenRatio currentRatio = ScreenRatio.Landscape16X9;
    #endregion


    #region METHODS
    /// <summary>
    /// First update always.
    /// </summary>
    void Start()
    {
        // Forces the first Update to size the cameras even if the resolution never changes.
        resolutionChanged = true;

        if ((camSizes == null)  || (camSizes.Length <= 0)) 
        {
            camSizes = FindObjectsOfType(typeof(CameraSize)) as CameraSize[];
        }
        //Setup the first update.     
        UpdateCameras();  
    }

    /// <summary>
    /// Update is called once per frame and calls for recalculation of the camera ratio/size 
    /// if the aspect has changed.
    /// </summary>
    private void Update()
    {
        // A resolution change is noticed by polling once per frame.
        if ((Screen.width != lastScreenWidth) || (Screen.height != lastScreenHeight)) 
        {
            resolutionChanged = true;
        }
        if (resolutionChanged) 
        {
            UpdateCameras();
        }
    }

    /// <summary>
    /// Get the current scrren ratio based upon the current screen width/height and 
    /// update the camera.
    /// </summary>
    private void UpdateCameras()
    {
        //Update last values again for resolution change detection
        lastScreenWidth = Screen.width;
        lastScreenHeight = Screen.height;

        
        //Set the ratio of the screen.
        currentRatio = GetRatio(lastScreenWidth, lastScreenHeight);

        //Set the default size based upon the ratio
        foreach (CameraSize camSize in camSizes)
        {
            camSize.SetSize(currentRatio);              
        }

        //Set the pixel rect of each camera
        foreach (CameraSize camSize in camSizes)
        {
            camSize.SetRect();
        }
        


        //Let listeners know that the ratio has been calculated.
        if (onCameraSizeChange != null)
        {
            onCameraSizeChange(currentRatio);
            resolutionChanged = false;
        }
    }

   
    /// <summary>
    /// There are a few rations that are accounted for.
    /// This will return the ratio of the extremes if the ratio is 
    /// outside those limits
    /// </summary>
    /// <param name="w">The width of the screen</param>
    /// <param name="h">The hight of the screen</param>
    /// <returns></returns>
    private ScreenRatio GetRatio(float w, float h)
    {
        if (w == h)
        {
            return ScreenRatio.Aspect1X1;
        }
        float screenRatio = Mathf.RoundToInt((w / h) * 100);

        if (screenRatio >= 200)
        {
            return ScreenRatio.Landscape2X1;
        }
        if (screenRatio >= 170)
        {
            return ScreenRatio.Landscape16X9;
        }
        if (screenRatio >= 165)
        {
            return ScreenRatio.Landscape15X9;
        }
        if (screenRatio >= 160)
        {
            return ScreenRatio.Landscape16X10;
        }
        if (screenRatio >= 150)
        {
            return ScreenRatio.Landscape3X2;
        }
        if (screenRatio >= 130)
        {
            return ScreenRatio.Landscape4X3;
        }
        if (screenRatio >= 125)
        {
            return ScreenRatio.Landscape5X4;
        }

        return ScreenRatio.NotSupported;
    }
    #endregion
}//Cls CameraSizeHelper
