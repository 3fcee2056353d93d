/*
 * Runs a three-step cycle in FixedUpdate, held in mode. It waits until the player trigger fires,
 * then rolls toward the player for rotateTime seconds, then jumps and rests for jumpAfterWaitTime
 * before waiting again. The checks run in order within one step, and each mode change records the
 * Time.time that the next check measures from.
 */
using UnityEngine;

public class Test2_DarumaUsagiMain : MonoBehaviour {
	
	//-----------------------------------------
	// 　Field
	//-----------------------------------------

	//time
	public float rotateTime = 2.0f;
	private float rotateStartTime = -1.0f;
	public float jumpAfterWaitTime = 6.0f;
	private float jumpAfterWaitStart;

	//move
	public float speed = 2.0f, rotateSpeed = 1.0f;
	private bool playerDirRight;

	//componet
	private Test2_JumpAction jumpAction;
	public Test2_HitCollider bodyCollider;
	public Test2_HitTrigger playerHitTrigger;
	private Rigidbody2D rigidbody2D;

	//flag
	private int mode;//0 wait 1 rotate 2 jump

	//-----------------------------------------
	// 　unity function
	//-----------------------------------------

	void Start() {
		jumpAction = GetComponent<Test2_JumpAction>();
		rigidbody2D = GetComponent<Rigidbody2D>();
	}

	void FixedUpdate() {

		if (mode == 0 && playerHitTrigger.IsHit) {
			mode = 1;
			rotateStartTime = Time.time;
			// The side is decided once, at the start of the roll; x scale becomes -1 when the
			// player is to the right and 1 otherwise.
			playerDirRight =
				playerHitTrigger.HitCollider.transform.position.x - transform.position.x >= 0;
			if (playerDirRight) {
				transform.localScale = new Vector3(-1, 1, 1);
			} else {
				transform.localScale = new Vector3(1, 1, 1);
			}
		}
		if (mode == 1 && Time.time - rotateStartTime >= rotateTime) {
			mode = 2;
			jumpAction.StartJumpUp(1.0f);
			jumpAfterWaitStart = Time.time;
			// Rotating by the negative of the current z angle returns the body upright as the roll
			// ends.
			transform.Rotate(new Vector3(0, 0, -transform.rotation.eulerAngles.z));//奇麗に戻す
		}
		if (mode == 2 && Time.time - jumpAfterWaitStart >= jumpAfterWaitTime) {
			mode = 0;
		}

		//rotate and move
		if (mode == 1) {
			// Spin and horizontal push share the sign of playerDirRight, so the body rolls toward
			// the player while keeping its vertical velocity.
			transform.Rotate(new Vector3(0, 0, rotateSpeed * (playerDirRight ? -1 : 1)));
			rigidbody2D.velocity = new Vector2(
				speed * (playerDirRight ? 1 : -1),
				rigidbody2D.velocity.y
			);
		}
	}
}
