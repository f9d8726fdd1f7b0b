/*
 * Lets animation events play sounds through the scene's SoundControl, which Start finds by the
 * object name "SoundControl".
 */
using UnityEngine;

public class SoundAnimScript : MonoBehaviour {

    private SoundControl mySoundControl;
    private int clip;

	// Use this for initialization
	void Start () {
        mySoundControl = GameObject.Find("SoundControl").GetComponent<SoundControl>();
	}

    public void PlayAnimSound(int clip)
    {
        if (mySoundControl != null)
        {
            mySoundControl.PlaySound(clip, 0, 1);
        }
    }

    public void PlayRandomSound(int soundID)
    {
        if (mySoundControl != null)
        {
            // For soundID 1, Random.Range(30, 35) picks clip index 30 to 34. Any other ID replays
            // the clip chosen last time, which starts at 0.
            switch (soundID)
            { 
	            case 1:                
                    clip = Random.Range(30, 35);
                    break;
            }

            mySoundControl.PlaySound(clip, 0, 1);
        }
    }
	
}
