using UnityEngine;

[AddComponentMenu("")]
public class QualityMonitor : MonoBehaviour {

	public static QualityMonitor instance {
		get {
			return Singleton<QualityMonitor>.instance;
		}
	}

	double lastInterval;
	int frames = 0;

	//if you prefer updating only each X seconds
	float updateInterval = 0.5f;

	internal float fps;

	// Use this for initialization
	public virtual void Start() {
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}

	// Update is called once per frame
	public virtual void Update() {
		// Only the singleton instance counts frames, so extra copies stay idle.
		if(instance != this) return;
	
		++frames;
		double timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval) {
			// For example, 31 frames in 0.52 s gives about 59.6 fps.
			fps = (float)(frames / (timeNow - lastInterval));
			frames = 0;
			lastInterval = timeNow;
		}
	}
}
