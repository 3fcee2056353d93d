/*
 * Moves a bullet by its speed each fixed step, decays that speed by revPowerRate and destroys the
 * object once timeLength seconds have passed since SetSpeed.
 */
using UnityEngine;

public class Test2_MoyaBullet : MonoBehaviour {

	private const float INF = 1e9f;
	//-----------------------------------------
	// 　Field
	//-----------------------------------------

	//move
	private Vector2 speed;
	private float revPowerRate;

	//time
	private float timeLength;
	private float startTime;

	//-----------------------------------------
	// 　unity function
	//-----------------------------------------
	void OnEnable() {
		// Until SetSpeed is called, the lifetime is effectively endless.
		timeLength = INF;
	}

	//-----------------------------------------
	// 　normal function
	//-----------------------------------------
	public void SetSpeed(Vector2 speed, float timeLength, float revPowerRate) {
		this.speed = speed;
		this.timeLength = timeLength;
		this.revPowerRate = revPowerRate;
		startTime = Time.time;
	}

	//-----------------------------------------
	// 　unity function
	//-----------------------------------------
	void FixedUpdate() {
		transform.position = transform.position + (Vector3) speed * Test2_TimeControl.DeltaTime;
		// Each step keeps 1 − revPowerRate of the speed: with 0.1, a speed of 20 becomes 18, then
		// 16.2.
		speed -= revPowerRate * speed;

		if (Time.time - startTime > timeLength) {
			Destroy(gameObject);
		}
	}
}
