/*
 * Reads the device's tilt and shakes from Input.acceleration for the touch prototype: the slope on
 * x and on y, and whether the device is shaken (the acceleration's size passes SHAKE_THRESHOLD, in
 * g; a device at rest reads 1).
 */
using UnityEngine;

public class GravityParser {
	private const float SHAKE_THRESHOLD = 2.0f;

	public float GetSlopeX() {
		return Input.acceleration.x;
	}

	public float GetSlopeY() {
		return Input.acceleration.y;
	}

	public bool IsShake() {
		return Input.acceleration.magnitude > SHAKE_THRESHOLD;
	}
}
