/*
 * Serializable run of text formatting over a from-to range, with a copy constructor and a hex
 * color helper.
 */
using UnityEngine;

using System;


[System.Serializable]
public class TextStyle {
	public int from;
	public int to;
	public string font;
	public string trueFont;
	public float size;
	public float[] color;
	public float leading;
	public int tracking;
	public float baselineShift;
	public bool allCaps;
	public float scaleHorz = 100.0f;
	public float scaleVert = 100.0f;

	public TextStyle () {

	} 

	public TextStyle(TextStyle style) {
		from = style.from;
		to = style.to;
		font = style.font;
		size = style.size;

		// The color array is copied element by element so the copy does not share it; a null
		// source color becomes black.
		if(style.color != null) {
			color = new float[style.color.Length];
			for(int i = 0; i < color.Length; ++i) {
				color[i] = style.color[i];
			}
		}
		else {
			color = new float[3]{ 0, 0, 0 };
		}
		leading = style.leading;
		tracking = style.tracking;
		baselineShift = style.baselineShift;
		allCaps = style.allCaps;
		scaleHorz = style.scaleHorz;
		scaleVert = style.scaleVert;
	}

	public string GetColorHex() {
        if (color != null && color.Length > 2)
        {
            // Each component is truncated to int and written as two uppercase hex digits, so {255,
            // 128.7, 0} gives FF8000.
            return (((int)color[0])).ToString("X2") + (((int)color[1])).ToString("X2") + (((int)color[2])).ToString("X2");
        }
        return "000000";
	}
}
