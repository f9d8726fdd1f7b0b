/*
 * Each parameterless method plays one SoundControl sound with fixed arguments; the bogey and
 * double bogey methods choose among two or three sound indices at random.
 */
using UnityEngine;

public class SynchronicitySoundTriggers : MonoBehaviour {

    public SoundControl soundControl;

    void PlayEagle()
    {
        soundControl.PlaySound(15, 0.0f, 0.75f);
    }

    void PlayBirdie()
    {
        soundControl.PlaySound(16, 0.0f, 1.0f);
    }

    void PlayPar()
    {
        soundControl.PlaySound(17, 0.0f, 1.0f);
    }

    void PlayBogey()
    {
        // Random.Range with ints excludes the upper bound, so num is 0 or 1 with equal chance.
        int num = Random.Range(0, 2);
        int sound = 0;
        if (num == 0)
        {
            sound = 12;
        }
        else
        {
            sound = 13;
        }
        soundControl.PlaySound(sound, 0.0f, 1.0f);
    }

    void PlayDoubleBogey()
    {
        // num is 0, 1 or 2, so each of the three sounds plays a third of the time.
        int num = Random.Range(0, 3);
        int sound = 0;

        if (num == 0)
        {
            sound = 8;
        }
        else if (num == 1)
        {
            sound = 10;
        }
        else
        {
            sound = 11;
        }

        soundControl.PlaySound(sound, 0.0f, 1.0f);
    }

    void PlaySink()
    {
        soundControl.PlaySound(7, 0.0f, 1.0f);
    }
}
