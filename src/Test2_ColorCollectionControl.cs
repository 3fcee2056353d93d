/*
 * Switches ColorCorrectionCurves effects on this object. SetSlowColor enables the first one
 * returned by GetComponents, and SetDefault disables them all, as Start does immediately.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class Test2_ColorCollectionControl : MonoBehaviour {
	const int SLOW_COLOR = 0;
	ColorCorrectionCurves[] colorCorrectionCurves;

	private float defaultSaturation;
	// Use this for initialization
	void Start () {
		colorCorrectionCurves = GetComponents<ColorCorrectionCurves>();
		// This is always 0; nothing in this class changes it.
		defaultSaturation = 0;
		SetDefault ();
	}

	public float GetDefaultSaturation() {
		return defaultSaturation;
	}

	public void SetSlowColor() {
		colorCorrectionCurves[SLOW_COLOR].enabled = true;
	}

	public void SetDefault() {
		foreach(var curves in colorCorrectionCurves) {
			curves.enabled = false;
		}
	}
}
