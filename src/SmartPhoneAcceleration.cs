/*
 * The player's controller read as a phone's would be: GetAnalogpad gives a pad from where the mouse
 * is on screen against slopeGetter.mouseCenter (half the screen away on an axis gives 1 there; it
 * is cut at -1 and 1), and GetShakeData gives the jump input ("shake") from the space bar: held,
 * how many presses, and when the latest began.
 */
using UnityEngine;

public class SmartPhoneAcceleration : MonoBehaviour {

	[System.Serializable]
	public class SlopeGetter {
		// Screen point (0 to 1 on each axis) that counts as the pad's centre.
		public Vector2 mouseCenter = new Vector2(0.5f, 0.5f);
	}

	public class ShakeData {
		public bool shaking;
		public int num;
		public float shakeStartTime;
	}

	public SlopeGetter slopeGetter = new SlopeGetter();
	private ShakeData shakeData = new ShakeData();

	void Update () {
		if (Input.GetKeyDown(KeyCode.Space)) {
			shakeData.num++;
			shakeData.shakeStartTime = Time.time;
		}
		shakeData.shaking = Input.GetKey(KeyCode.Space);
	}

	public Vector2 GetAnalogpad() {
		Vector2 mouse = new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height);
		Vector2 slope = (mouse - slopeGetter.mouseCenter) * 2;
		slope.x = Mathf.Clamp(slope.x, -1, 1);
		slope.y = Mathf.Clamp(slope.y, -1, 1);
		return slope;
	}

	public ShakeData GetShakeData() {
		return shakeData;
	}
}
