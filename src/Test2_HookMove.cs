/*
 * Pushes its Rigidbody2D toward targetObject's position while hitManager reports a hit, and back
 * to the start position otherwise. Each fixed step applies a driving force plus a friction against
 * velocity, both scaled by mass so the resulting acceleration doesn't depend on it. It also loops
 * a move sound while the body moves and plays a stop sound once each time the body passes the
 * target.
 */
using UnityEngine;

public class Test2_HookMove : MonoBehaviour {
	
	//-----------------------------------------
	// 　Field
	//-----------------------------------------

	//set
	public float movePower = 500.0f, backPower = 1000.0f;
	public float moveFriction = 80, stopFriction = 1000;

	//object,component
	public Test2_HitManager hitManager;
	public Transform targetObject;
	private Rigidbody2D rigidbody2D;
	public AudioSource audioSoureceMove, audioSoureceStop;
	public AudioClip moveClip, stopClip;

	//local
	bool hitting;
	Vector3 startPosition, targetPosition;
	Vector3 prevPosition;
	private bool prevPositionSetted;
	private bool stopSoundPlayed;


	//-----------------------------------------
	// 　unity function
	//-----------------------------------------

	// Use this for initialization
	void Start() {
		rigidbody2D = GetComponent<Rigidbody2D>();
		startPosition = transform.position;
		targetPosition = 
			targetObject != null ? targetObject.position : startPosition;
	}

	void FixedUpdate() {

		//param
		hitting = hitManager.IsHit;
		Vector3 targetPosSet = hitting ? targetPosition : startPosition;
		Vector3 backPosSet = hitting ? startPosition : targetPosition;
		Vector3 vectorStart = targetPosSet - backPosSet;
		Vector3 vectorMove = targetPosSet - transform.position;

		Vector3 vectorBefTarget = targetPosition - startPosition;
		Vector3 vectorTarget = targetPosition - transform.position;
		// Negative when the body has passed the chosen end: start (0,0), target (0,5), hitting, at
		// (0,6) gives vectorStart (0,5), vectorMove (0,-1) and -5, so power drops to 0 and
		// stopFriction applies.
		float innerStart = Vector3.Dot(vectorStart, vectorMove);
		// True when the body lies beyond the target along the start-to-target direction; on the
		// way back, this plus velocity still heading that way selects stopFriction.
		bool overMove = Vector3.Dot(vectorBefTarget, vectorTarget) < 0;
		bool velocityDirSame = Vector3.Dot(vectorBefTarget.normalized, rigidbody2D.velocity.normalized) > 0;

		//friction
		float friction = innerStart < 0 || (!hitting && overMove && velocityDirSame) ?
			stopFriction : moveFriction;
		//power
		float power = innerStart >= 0 ? (hitting ? movePower : backPower) : 0;

		//move
		rigidbody2D.AddForce(
			vectorMove.normalized * power * rigidbody2D.mass * Time.deltaTime,
			ForceMode2D.Force
		);
		//friction
		rigidbody2D.AddForce(
			-rigidbody2D.velocity * friction * rigidbody2D.mass * Time.deltaTime,
			ForceMode2D.Force
		);

		//sound
		if (audioSoureceMove != null && moveClip != null) {
			if (prevPositionSetted && (prevPosition - transform.position).magnitude > 0.01f) {

				if (!audioSoureceMove.isPlaying) {
					audioSoureceMove.loop = true;
					audioSoureceMove.clip = moveClip;
					audioSoureceMove.Play();
				}
				if (!overMove) {
					// Re-armed only while moving on the near side of the target, so the stop sound
					// plays once per pass.
					stopSoundPlayed = false;
				}

			} else {
				audioSoureceMove.Stop();
			}
		}
		if (audioSoureceStop != null && stopClip != null
		    && overMove && !stopSoundPlayed) {
			audioSoureceStop.PlayOneShot(stopClip);
			stopSoundPlayed = true;
		}

		prevPosition = transform.position;
		prevPositionSetted = true;
	}
}
