/*
 * Steers a fish with forces in two modes. In SEARCH it heads for the detected player, or its start
 * position when none is detected, and switches to EAT once the player has stayed detected for
 * searchTime. In EAT it chases with an extra push along its velocity and returns to SEARCH after
 * heading away from the target for eatTime. Each frame updates the mode, applies drive and
 * friction forces scaled by mass, then sets facing, the eating animation and sound.
 */
using UnityEngine;

public class Test2_SakanaSysters : MonoBehaviour {
	
	//-----------------------------------------
	// 　Field
	//-----------------------------------------

	//setting
	public BoxCollider2D moveArea;

	//friction
	public float eatFriction = 80, eatOverFriction = 150, searchFriction = 200;

	//power
	public float searchMovePower = 500, eatMovePower = 400;
	public float eatSwimPower = 800, eatOverSwimPower = 800;
	public float swimPowerMaxSpeed = 10;

	//time
	public float eatTime = 1;
	public float searchTime = 2;

	public float eatAnimateDist = 5;

	//component
	Rigidbody2D rigidbody2D;
	public Test2_HitManager playerDetect;
	private Vector3 startPosition;
	public AudioSource audioSource;
	public AudioClip voiceClip, moveClip;
	Animator animator;

	//local
	MODE mode = MODE.SEARCH;
	/// <summary>
	/// Counts down the time left before a mode switch; it starts at 0, so a player detected on the
	/// first frame switches to EAT at once.
	/// </summary>
	float restTime;
	enum MODE {EAT,SEARCH}

	bool eatSoundPlayed, moveSoundPlayed;


	//-----------------------------------------
	// 　unity function
	//-----------------------------------------

	void Start () {
		rigidbody2D = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();
		startPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {

		UpdateMode();
		Vector2 diffDir = GetTargetDiff();

		//param
		float power = searchMovePower;
		float friction = searchFriction;
		if (mode == MODE.EAT) {
			//friction
			bool overMove = IsOverMove();
			power = eatMovePower;
			friction = overMove? eatOverFriction : eatFriction;
			//swimPower
			float swimPowerMax = overMove? eatOverSwimPower : eatSwimPower;
			// Scales with speed up to swimPowerMaxSpeed: at half that speed the push is half of
			// swimPowerMax.
			float swimPower = swimPowerMax * Mathf.Min(1,
			                                           rigidbody2D.velocity.magnitude / swimPowerMaxSpeed
			);
			rigidbody2D.AddForce(rigidbody2D.velocity.normalized * swimPower * rigidbody2D.mass * Time.deltaTime,
			                     ForceMode2D.Force
			);
		}

		rigidbody2D.AddForce(diffDir.normalized * power * rigidbody2D.mass * Time.deltaTime,
		                     ForceMode2D.Force
		);
		//friction
		rigidbody2D.AddForce(-rigidbody2D.velocity * friction * rigidbody2D.mass * Time.deltaTime,
		                     ForceMode2D.Force
		);

		UpdateImage(power * diffDir.normalized);
		UpdateSound();
	}


	void UpdateSound() {
		if (mode == MODE.EAT) {
			//voice
			if (!eatSoundPlayed) {
				audioSource.PlayOneShot(voiceClip);
				eatSoundPlayed = true;
			}

			//move
			if (!audioSource.isPlaying) {
				audioSource.loop = true;
				audioSource.clip = moveClip;
				audioSource.Play();
			}
		}

		if (mode == MODE.SEARCH) {
			eatSoundPlayed = false;
			if (audioSource.isPlaying && audioSource.time > 0.3f) {
				audioSource.Stop();
			}
		}
	}


	void UpdateImage(Vector2 power) {
		bool nowRight = transform.localScale.x >= 0;
		bool nextRight = power.x < 0;
		// Facing flips only when the force's x part is at least 0.2, so a nearly vertical force
		// keeps the current side; a leftward force pairs with non-negative scale.
		bool rotateEnable = Mathf.Abs(power.x) >= 0.2f;

		if (rotateEnable && nowRight != nextRight) {
			Vector3 scale = transform.localScale;
			scale.x *= -1;
			transform.localScale = scale;
		}


		float targetDist = GetTargetDiff().magnitude;
		bool eating = mode == MODE.EAT && targetDist < eatAnimateDist && !IsOverMove();
		animator.SetBool("eating", eating);
	}

	void UpdateMode() {
		//eatMode
		if (mode == MODE.EAT) {
			bool overMove = IsOverMove();
			if (overMove) {
				// The countdown runs only while consecutive frames stay over-moving; any frame
				// heading toward the target resets it to eatTime.
				restTime -= Time.deltaTime;
			}
			if (!overMove) {
				restTime = eatTime;
			} 

			//change mode check
			if (restTime < 0) {
				mode = MODE.SEARCH;
				restTime = searchTime;
			}
		}

		//searchMode
		if (mode == MODE.SEARCH) {
			// Runs right after an EAT to SEARCH switch in the same call, starting from the fresh
			// searchTime.
			bool findPlayer = GetHitPlayer() != null;
			if (findPlayer) {
				restTime -= Time.deltaTime;
			}
			if (!findPlayer) {
				restTime = searchTime;
			}
			if (restTime < 0) {
				mode = MODE.EAT;
				restTime = eatTime;
			}
		}
	}

	bool IsOverMove() {
		Vector2 velocity = rigidbody2D.velocity;
		Vector2 diffDir = GetTargetDiff();

		float innerDir = Vector2.Dot(velocity.normalized, diffDir.normalized);

		// 0.32 is the cosine of about 71 degrees; zero velocity normalizes to zero and so also
		// counts as over-moving.
		return innerDir < 0.32f;
	}

	Vector3 GetTargetDiff() {
		Test2_PlayerMain target = GetHitPlayer();
		bool hitting = target != null;
		Vector3 targetPos = hitting ? target.transform.position : startPosition;
		return targetPos - transform.position;
	}

	Test2_PlayerMain GetHitPlayer() {
		//player get
		Test2_PlayerMain playerMain = null;
		foreach (Collider2D collider in playerDetect.HitColliders) {

			Test2_PlayerMain tempMain = Test2_ParentTracker.Track<Test2_PlayerMain>(collider.gameObject);
			if (tempMain != null) {
				// With several matches, the last one in HitColliders wins; null means no player.
				playerMain = tempMain;
			}
		}

		return playerMain;
	}


}
