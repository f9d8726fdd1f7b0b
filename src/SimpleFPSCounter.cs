/*
 * Shows version and frame rate on an MUIText, building the strings for 0 to 120 fps once at start
 * so each frame only looks one up.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("")]
public class SimpleFPSCounter : QualityMonitor {
	const int MAX_FPS = 120;
	MUIText text;
	Dictionary<int, string> lookup = new Dictionary<int, string>();

	public override void Start () {
		base.Start();
		text = GetComponent<MUIText>();
		for(int i = 0; i <= MAX_FPS; i++) {
			lookup[i] = "v: " + BuildVersion.version + " fps: " + i;
		}
	}

	public override void Update()
	{
		base.Update();
		if(text != null) {
			// Clamping keeps the key within the table, and the cast truncates, so 59.8 shows as
			// 59.
			if(fps > MAX_FPS) {
				fps = MAX_FPS;
			}
			text.SetUnlocalizedText(lookup[(int)fps], false);
		}
	}

}
