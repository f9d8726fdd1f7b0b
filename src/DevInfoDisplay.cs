/*
 * Shows the screen resolution every frame and, every updateInterval seconds of real time, the
 * frame rate as "current / lowest / highest / average" in two TextMesh labels. Start keeps the
 * first instance alive across scene loads and destroys later copies, and OnLevelWasLoaded resets
 * every statistic so each scene is measured from zero.
 */
using UnityEngine;

public class DevInfoDisplay : MonoBehaviour {
	public TextMesh FPSCounterText;
	public TextMesh ResolutionText;
	public static DevInfoDisplay instance = null;
	private float lastInterval;
	private float startTime;
	private float timeNow;
	private int frames = 0;
	private int totalFrames = 0;
	private float fps;
	/// <summary>
	/// Starts at float.MaxValue so the first measured rate always replaces it.
	/// </summary>
	private float lowfps = float.MaxValue;
	private float highfps = 0;
	private float avgfps = 0;
	public float updateInterval = 0.5f;
	
	// Use this for initialization
	void Start ()
	{
		lastInterval = Time.realtimeSinceStartup;
		startTime = Time.realtimeSinceStartup;       
		frames = 0;
       	totalFrames = 0;

		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(instance);
		}
		else
		{
			Destroy(this.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		ResolutionText.text = Screen.width.ToString()+"x"+Screen.height.ToString() ;
		++frames;
		++totalFrames;
		timeNow = Time.realtimeSinceStartup;
		
		if ( timeNow > lastInterval + updateInterval )
		{
			// Frames since the last report divided by the real seconds elapsed, e.g. 31 frames in
			// 0.52 s gives about 59.6, shown as 60.
			fps = frames / (timeNow - lastInterval);
			frames = 0;
        
	        if (fps < lowfps)
	            lowfps = fps;
	        if (fps > highfps)
	            highfps = fps;
	        // The average covers the whole scene but is only computed after five seconds, so it
	        // reads 0 until then.
	        if (timeNow > startTime + 5.0f)
	            avgfps = totalFrames / (timeNow - startTime);
	
			lastInterval = timeNow;
			FPSCounterText.text = string.Empty+
				Mathf.Round(fps)+" / "+
				Mathf.Round(lowfps)+" / "+
				Mathf.Round(highfps)+" / "+
				Mathf.Round(avgfps);
		}
	}
	
	void OnLevelWasLoaded()
	{
	    fps = 0;
	    highfps = 0;
	    lowfps = float.MaxValue;
	    avgfps = 0;
	       
		lastInterval = Time.realtimeSinceStartup;
		startTime = Time.realtimeSinceStartup;       
		frames = 0;
        totalFrames = 0;
	}
}
