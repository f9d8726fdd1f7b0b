using System;
using UnityEngine;

/// <summary>
/// Make camera display at different ratios based on screen resolution 
/// </summary>
[Serializable]
public class CameraSize : MonoBehaviour 
{
    /// <summary>
    /// Per-ratio override. A camRect with zero width or height falls back to defaultRect.
    /// </summary>
    [Serializable]
    public class Size
    {
        public ScreenRatio ratio;
        
        public float fieldOfView;
        public float orthographicSize = 1f;
        public float orthoMultiplyer = 1f;
        public Rect camRect = new Rect(0, 0, 1, 1);
    }
	

	
    public Size[] cameraSizes;
    public float minOrthoSize = 450;    
    public float orthoSizeMultiplyer = 0.0025f;    
    public float defaultFOV = 60f;    
    public float fovMultiplyer = 15f;
    public bool lockOrthoSize;
    public ScreenRatio defaultRatio;

	public Rect defaultRect = new Rect(0, 0, 1, 1);

	public Camera cam;
	public Camera[] duplicateCams;

    public Camera rectCam;
    public Transform xyTrans;
    public Transform whTrans;
	

    void Awake()
	{
        if (cam == null && camera != null)
            cam = camera;
	}

	/// <summary>
	/// Depending on the aspect ratio set the ortho size and FOV of the camerausing a motipilier 
	/// based upon screen height.
	/// NOTE: Landscape Sizes are default sizes, adjust accordingly if porting to Portrait.
	/// For multiple cameras this function must be called after any cameras that need to
	/// reference the original.
   /// </summary>
   public void SetSize(ScreenRatio ratio)
   {
      if ((cam != null) && (ratio != ScreenRatio.NotSupported)) 
      {
          bool setDefault = false;
          if (cameraSizes.Length > 0)
          {
              for (int i = 0; i < cameraSizes.Length; i++)
              {
                  if (cameraSizes[i].ratio == ratio)
                  {
                      setDefault = true;
                      //set size                              
                      if (cam.isOrthoGraphic)
                      {
                          cam.orthographicSize = cameraSizes[i].orthographicSize;
                      }
                      else
                      {
                          cam.fieldOfView = cameraSizes[i].fieldOfView;
                      }

                      if (cameraSizes[i].camRect.height > 0 && cameraSizes[i].camRect.width > 0)
                      {
                          cam.rect = cameraSizes[i].camRect;
                      }
                      else
                      {
                          cam.rect = defaultRect;
                      }
                  }      
              }
          }
          
          if (!setDefault)
          {
              //set to landscape defaults					                  
              if (cam.isOrthoGraphic)
              {
                  if (lockOrthoSize)
                  {
                                /* Locked must use base size.  not based on aspect ration */
                      cam.orthographicSize = minOrthoSize;
                  }
                  else
                  {
                      // Scales with how much taller the screen is than 16:9. At 1600x900:
                      // (450/9)*(900/100) = 450, and narrower screens give more. The result is
                      // clamped at minOrthoSize and then multiplied by orthoSizeMultiplyer.
                      cam.orthographicSize = (minOrthoSize / 9) * (Screen.height / ((float)Screen.width / 16));
                      if (cam.orthographicSize < minOrthoSize)
                      {
                          cam.orthographicSize = minOrthoSize;
                      }
                  }
                  cam.orthographicSize *= orthoSizeMultiplyer;
              }
              else
              {
                  // Field of view falls back to defaultFOV when no ratio entry matches
                  // here.
                  cam.fieldOfView = defaultFOV;
              }
              cam.rect = defaultRect;
          }

          //copy over values of main camera to duplicate cams
          foreach (Camera duplicateCam in duplicateCams)
          {
              duplicateCam.orthographic = cam.orthographic;
              duplicateCam.orthographicSize = cam.orthographicSize;
              duplicateCam.fieldOfView = cam.fieldOfView;                    
              duplicateCam.rect = cam.rect;
          }
        }
   }

   /// <summary>
   /// Override the camera rect and use the pixel rect instead.
   /// Uses a camera to determine world space and a gameObject 
   /// to colacte the top left and bottom right point.
   /// </summary>
   public void SetRect()
   {
       // Does nothing unless all three references are set; the pixel rect spans the screen
       // positions of xyTrans and whTrans.
       if ((rectCam != null) && (xyTrans != null) && (whTrans != null))
       {
           Vector3 topLeft = rectCam.WorldToScreenPoint(new Vector3(xyTrans.position.x, xyTrans.position.y, rectCam.nearClipPlane));
           Vector3 bottomRight = rectCam.WorldToScreenPoint(new Vector3(whTrans.position.x, whTrans.position.y, rectCam.nearClipPlane));
           Rect newPixelRect = new Rect(topLeft.x, topLeft.y, bottomRight.x - topLeft.x, bottomRight.y - topLeft.y);
           
           cam.pixelRect = newPixelRect;

           //copy over values of main camera to duplicate cams
           foreach (Camera duplicateCam in duplicateCams)
           {
               duplicateCam.pixelRect = cam.pixelRect;
           }
       }
   }
}
