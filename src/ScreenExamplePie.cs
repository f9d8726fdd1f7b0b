/*
 * Animates a pie image back and forth on each pool update; back returns through ScreenStack.
 */
using UnityEngine;



[AddComponentMenu("")]
public class ScreenExamplePie : PoolScreen
{
    public MUIPieImage pie = null;
    public MUIButton buttonBack = null;
    
    public override void OnScreenSpawn()
    {
        buttonBack.clickCallback += BackToMain;
    }

    public override void OnDespawn()
    {
        buttonBack.clickCallback -= BackToMain;
    }

    void BackToMain()
    {
        ScreenStack.BackButtonClicked();
    }

    public override void PoolUpdate()
    {
        // Sine of elapsed time: at 1 s raw is about 0.84, giving SetPct(0.84) in one direction; at
        // 4 s it is about -0.76, giving SetPct(0.76) in the other.
        float raw = Mathf.Sin(Time.time);

        if (raw >= 0)
        {
            pie.SetDirection(false);
            pie.SetPct(raw);
        }
        else
        {
            pie.SetDirection(true);
            pie.SetPct(Mathf.Abs(raw));
        }
    }
}
