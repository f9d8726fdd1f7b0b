/*
 * Drives loading through a small state machine: Start clears the pool and screen stack and shows
 * the preloader screen, the first Update begins loading the Main scene additively, and after
 * Deactivate is called during loading it waits five frames before removing the screen and
 * disabling itself.
 */
using UnityEngine;

public class Preloader : MonoBehaviour
{
	private const int FRAMES_TO_WAIT = 5;
	
	private PreloaderState state;
	private int framesToWait;

    public static Preloader instance
    {
        get
        {
            return Singleton<Preloader>.instance;
        }
    }

    private void Start()
    {
        Pool.instance.Destroy();
        ScreenStack.Reset(null, null, null);
        ScreenStack.SpawnPersistentScreen<ScreenPreloader>();
        state = PreloaderState.Startup;
    }

	/// <summary>
	/// Ignored unless loading has started.
	/// </summary>
	public void Deactivate()
	{
		if(state == PreloaderState.Loading)
		{
        	state = PreloaderState.Waiting;
        	framesToWait = FRAMES_TO_WAIT;
        }
	}
	
    void Update()
	{
		switch(state)
		{
		case PreloaderState.Startup:
            Application.LoadLevelAdditiveAsync("Main");
			state = PreloaderState.Loading;
			break;
		
		case PreloaderState.Waiting:
			framesToWait--;
			if(framesToWait <= 0)
			{
                ScreenStack.DespawnPersistentScreen<ScreenPreloader>();
				state = PreloaderState.Done;
                gameObject.SetActive(false);
			}
			break;
			
		}
	}
}
