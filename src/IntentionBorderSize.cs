/*
 * Scales this object to a border size chosen by the screen's aspect ratio. Each frame compares the
 * screen size with the last size seen. UpdateBorder records the new size and classifies it with
 * GetRatio. SetSize then applies the first borderSizes entry whose ratio matches.
 */
using UnityEngine;

public class IntentionBorderSize : MonoBehaviour {
	private int lastScreenWidth;
	private int lastScreenHeight;
	private bool resolutionChanged;
	private ScreenRatio currentRatio = ScreenRatio.Landscape16X9;
	
	public Size[] borderSizes;
	
	void Start() {
		resolutionChanged = true;
		
		this.UpdateBorder();
	}
	
	void Update() {
		if(Screen.width != lastScreenWidth || Screen.height != lastScreenHeight) {
			resolutionChanged = true;
		}
	
		if(resolutionChanged) {
			this.UpdateBorder();
		}
	}
	
	void UpdateBorder() {
		lastScreenWidth = Screen.width;
		lastScreenHeight = Screen.height;
		
		currentRatio = GetRatio(lastScreenWidth, lastScreenHeight);
		
		SetSize(currentRatio);
	}
	
	public void SetSize(ScreenRatio ratio) {
		// A NotSupported ratio, an empty array or no matching entry leaves the current scale
		// unchanged.
		if(ratio != ScreenRatio.NotSupported && borderSizes.Length > 0) {
			for(int i = 0; i < borderSizes.Length; i++) {
				if(borderSizes[i].ratio == ratio) {
					this.transform.localScale = new Vector3(borderSizes[i].width, borderSizes[i].height);
					break;
				}
			}
		}
	}
	
	/**
	 *	Returns the screen ratio for the given width and height, or NotSupported.
	 **/
	private ScreenRatio GetRatio(float w, float h) {
		if(w == h) {
			return ScreenRatio.Aspect1X1;
		} else {
			// Width over height, times 100, rounded: 1920x1080 gives 178 (16X9), 1280x800 gives
			// 160 (16X10) and 1024x768 gives 133 (4X3). A portrait screen falls below 125 and is
			// NotSupported.
			int z = Mathf.RoundToInt((float)w / (float)h * 100);
			
			if(z >= 200) {
				return ScreenRatio.Landscape2X1;
			} else if(z >= 170) {
				return ScreenRatio.Landscape16X9;
			} else if(z >= 165) {
				return ScreenRatio.Landscape15X9;
			} else if(z >= 160) {
				return ScreenRatio.Landscape16X10;
			} else if(z >= 150) {
				return ScreenRatio.Landscape3X2;
			} else if(z >= 130) {
				return ScreenRatio.Landscape4X3;
			} else if(z >= 125) {
				return ScreenRatio.Landscape5X4;
			} else {
				return ScreenRatio.NotSupported;
			}
		}
	}
	
	[System.Serializable]
	public class Size {
		public ScreenRatio ratio;
		public float width = 200;
		public float height = 200;
	}
}
