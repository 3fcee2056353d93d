/*
 * The player's controller read as a phone's would be: GetAnalogpad gives a pad from where the mouse
 * is on screen against slopeGetter.mouseCenter (the screen's edge gives 1), and GetShakeData gives
 * the jump input ("shake") from the space bar: held, how many presses, and when the latest began.
 */
using UnityEngine;

public class SmartPhoneAcceleration : MonoBehaviour {

	[System.Serializable]
	public class SlopeGetter {
		// Screen point (0 to 1 on each axis) that counts as the pad's centre.
		public Vector2 mouseCenter = new Vector2(0.5f, 0.5f);

		public Vector2 GetSlope() {
			Vector2 mouse = new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height);
			Vector2 slope = (mouse - mouseCenter) * 2;
			slope.x = Mathf.Clamp(slope.x, -1, 1);
			slope.y = Mathf.Clamp(slope.y, -1, 1);
			return slope;
		}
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
		return slopeGetter.GetSlope();
	}

	public ShakeData GetShakeData() {
		return shakeData;
	}
}
