/*
 * Runs a physics coaster that rides a track object. The outer component handles sound, animation
 * and collisions, while the nested CoasterUpdater owns the Rigidbody2D forces and the current
 * track. A track is attached when the body collider touches an object that has
 * Test2_CoasterController, and the first such track is the one restored on respawn. While running
 * on a track, each frame keeps velocity consistent across slow-time switches, pushes along the
 * slope and turns the body toward it, and losing ground drops the track. CoasterUpdater.Start must
 * run before its Update, because friction reads the cached Rigidbody2D every frame.
 */
using System;
using UnityEngine;

public class Test2_CoasterMain : MonoBehaviour {

	/// <summary>
	/// When set, Update starts the run with zero velocity on any frame the updater is stopped,
	/// including right after a respawn reset.
	/// </summary>
	public bool coasterStartFlg;

	public Transform onPlayerPosition;

	public Transform groundPosition;

	//フック位置へのオブジェクト
	public GameObject hookPraceObject;

	//プレイヤーのトリガー
	public GameObject playerHitTrigger;

	//足判定用トリガー
	public Test2_HitManager footTrigger;

	//体判定用コライダー
	public Test2_HitManager bodyCollider;

	private bool isHitGround;
	private Rigidbody2D rigidbody2D;
	public bool doAnimate = true;
	public CoasterUpdater coasterUpdater = new CoasterUpdater();

	[Serializable]
	public class CoasterUpdater {
		private bool isRunning;
		public float speedMax = 100;

		//摩擦
		public float frictionRate = 40.0f;

		//実際のパワー
		public float power = 0;

		//自動で回転する速度
		public float rotateSpeed = 0.02f;

		private GameObject gameObject;
		private Rigidbody2D rigidbody2D;
		private Test2_CoasterController coasterController;
		private Transform groundPosition;
		private Vector2 slowMemo = Vector2.zero;
		private Vector2 slowslowMemo;
		private bool slowed;

		public string GetState() {
			return "[" + isRunning + "|" + IsGrounded () + "]"; 
		}

		public void Start (GameObject g, Transform groundPosition) {
			this.gameObject = g;
			this.groundPosition = (groundPosition);
			rigidbody2D = g.GetComponent<Rigidbody2D> ();
		}

		public void Update() {
			// Friction is applied every frame, even when stopped or without a track.
			AddRevPower ();

			if (isRunning && coasterController != null) {
				//只今起動中のコースターコントローラが居るので

				bool grounded = coasterController.IsGrounded (groundPosition.position);
				// Leaving slow time restores the saved normal velocity plus any change gained
				// while slow, and entering slow time scales velocity once by
				// Test2_TimeControl.DeltaTime. Example: a saved velocity of (4,0) with DeltaTime
				// 0.25 becomes (1,0); if slow play raises it to (1.5,0), returning to normal sets
				// (4,0)+(0.5,0) = (4.5,0).
				if (grounded) {
					//未だ設置してる場合
					if (!Test2_TimeControl.IsSlow()) {
						//時間を気にすることなしの場合
						if (slowed) {
							//今はスローだったとき
							rigidbody2D.velocity = slowMemo + (rigidbody2D.velocity - slowslowMemo);
						}
						slowMemo = rigidbody2D.velocity;
						slowed = false;
					} else {
						//時間がスローモードの場合
						if (!slowed) {
							//元々ノーマルモードたっだった時
							rigidbody2D.velocity = slowMemo * Test2_TimeControl.DeltaTime;
							slowslowMemo = rigidbody2D.velocity;
							slowed = true;
						}
					}

					AddMotorPower ();
					RotateBody ();
				} else {
					// isRunning stays true, so this block is skipped until a collision attaches a
					// new track.
					UnsetCource ();
				}
			}
		}

		public bool IsRunnning() {
			return isRunning;
		}

		public bool IsGrounded() {
			return coasterController != null;
		}

		private void RotateBody() {
			float slopeAcculation = coasterController.GetSlopeAcceleration (groundPosition.position);
			if (slopeAcculation != 0) {
				//進行方向がある場合
				float nowAngle = angleKyousei (gameObject.transform.rotation.eulerAngles.z / 180 * (float)Math.PI);
				// Atan2(s, 1) is the slope angle, between -π/2 and π/2. The body turns toward it
				// by at most rotateSpeed per frame: from 0 toward 0.1 with a rotateSpeed of 0.02,
				// it reaches 0.02.
				float aimAngle = Mathf.Atan2 (slopeAcculation, 1);
				float goAngle = 0;
				if (nowAngle < aimAngle) {
					goAngle = Mathf.Min (aimAngle, nowAngle + rotateSpeed);
				} else {
					goAngle = Mathf.Max (aimAngle, nowAngle - rotateSpeed);
				}
				gameObject.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, goAngle / (float)Math.PI * 180f));
			}
		}

		//角度を調整して進行方向を調整する
		private float angleKyousei(float angle) {
			if (angle >= Math.PI) {
				angle -= ((float)Math.PI * 2);
			}
			if (angle < -Math.PI) {
				angle += ((float)Math.PI * 2);
			}
			return angle;
		}

		//摩擦の計算
		private void AddRevPower() {
			// Scaled by Time.deltaTime, not the slow-time DeltaTime the motor uses. For example,
			// frictionRate 40, mass 1, velocity (2,0) and deltaTime 0.02 give a force of (-1.6,0).
			Vector2 revPower = frictionRate * rigidbody2D.velocity * -1 * rigidbody2D.mass;
			rigidbody2D.AddForce (revPower * Time.deltaTime, ForceMode2D.Force);
		}

		//モータの出力を加算する
		private void AddMotorPower() {
			float slopeAcculation = coasterController.GetSlopeAcceleration (groundPosition.position);
			if (slopeAcculation != 0) {
				//進行方向がある場合
				Vector2 slopeVector = new Vector2 (1.0f, slopeAcculation).normalized;
				Vector2 motorPower = slopeVector * power * rigidbody2D.mass;
				rigidbody2D.AddForce (motorPower * Test2_TimeControl.DeltaTime, ForceMode2D.Force);
			}
		}

		//進行開始
		public void StartRun(Vector2 firstVelocity) {
			if (!isRunning) {
				isRunning = true;
				rigidbody2D.isKinematic = false;

				if (coasterController != null) {
					//軌道がある場合
					Vector2 now = new Vector2 (groundPosition.position.x, groundPosition.position.y);
					Vector2 normal = new Vector2 (1.0f, coasterController.GetSlopeAcceleration (now)).normalized;

					// The start speed takes the sign of this projection and the smaller size of
					// five times it or the full velocity length. Example: (1,3) on a flat track
					// projects to 1, so the candidates are 5 and 3.16 and the coaster gets 3.16
					// along +x. Without a track the velocity is left unchanged.
					float velMagni = Vector2.Dot (firstVelocity, normal);

					//私の設計上16sec/百mとする
					const float mePerMin = 5;
					float maxInitialLimit = mePerMin;
					float startSpeed = AbsMin(velMagni * maxInitialLimit,firstVelocity.magnitude * Mathf.Sign (velMagni));

					rigidbody2D.velocity = normal * startSpeed;
				}
			}
		}

		private float AbsMin(float a, float b) {
			if (Mathf.Abs(a) <= Mathf.Abs(b)) {
				return a;
			} else {
				return b;
			}
		}

		//動作を停止
		public void StopRun() {
			// isRunning stays true, so StartRun does nothing until Reset.
			rigidbody2D.isKinematic = true;
		}

		//軌跡の更新
		public void SetCource(Test2_CoasterController coasterController) {
			this.coasterController = coasterController;
		}

		//軌跡の解放
		public void UnsetCource() {
			coasterController = null;
		}

		public bool HasCource() {
			return (coasterController != null);
		}

		public void Reset() {
			UnsetCource ();
			isRunning = false;
			rigidbody2D.isKinematic = true;
		}
	}

	//開始時のポジションを覚えておく
	private Vector3 startPosition;
	private Quaternion startQuaternion;
	private AudioSource audioSource;
	private Animator animator;
	private Test2_CoasterController startCoasterController;

	void Start () {
		startPosition = transform.position;
		startQuaternion = transform.localRotation;
		rigidbody2D = GetComponent<Rigidbody2D> ();

		coasterUpdater.Start (gameObject, groundPosition);
		Test2_SceneRespawnControl.respawnAction += RespawnAction;
		audioSource = GetComponent<AudioSource> ();
		animator = GetComponent<Animator> ();
	}

	void Update () {

		//開始時に強制で動かす処理
		if ((!coasterUpdater.IsRunnning ()) && coasterStartFlg) {
			// Runs before coasterUpdater.Update so a new run gets forces in the same frame.
			coasterUpdater.StartRun (new Vector2(0,0));
		}

		coasterUpdater.Update ();

		if (doAnimate) {
			animator.SetBool ("running", coasterUpdater.IsRunnning () && coasterUpdater.IsGrounded ());
		}
		UpdateSound ();

		if (bodyCollider.IsHit) {
			UpdateColision (bodyCollider.CollisionData[0]);
		}
	}

	private void UpdateSound() {
		if (footTrigger.IsHit) {
			if (!audioSource.isPlaying && !isHitGround && coasterUpdater.IsRunnning ()) {
				audioSource.Play ();
			}
		} else {
			audioSource.Stop ();
		}
	}

	//リスポーン時に呼び出される
	private void RespawnAction() {
		transform.position = startPosition;
		transform.localRotation = startQuaternion;
		rigidbody2D.velocity = Vector2.zero;
		coasterUpdater.Reset ();
		// Reattaches the first track ever touched, or null if none was, so no fresh collision is
		// needed.
		coasterUpdater.SetCource (startCoasterController);
		playerHitTrigger.SetActive (true);
		hookPraceObject.SetActive (true);
		audioSource.Stop ();

		coasterUpdater.Update ();
		isHitGround = false;
	}

	//onCollisionEnter2Dの確認
	private void UpdateColision(Test2_HitManager.Data collision) {
		Collider2D collider = collision.collider;
		if (!coasterUpdater.HasCource ()) {
			//コースターセットがされていない場合は
			Test2_CoasterController cc = collider.gameObject.GetComponent<Test2_CoasterController> ();
			if (cc != null) {
				if (startCoasterController == null) {
					startCoasterController = cc;
				}
				coasterUpdater.SetCource (cc);
				if (!coasterUpdater.IsRunnning()) {
					// A coaster that has not started stays frozen on the track until StartRun
					// turns physics on.
					rigidbody2D.isKinematic = true;
				}
			}
		}
		if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Ground")) {
			audioSource.Stop ();
			// Suppresses the run sound until RespawnAction clears this flag.
			isHitGround = true;
		}
	}

	//プレイヤーの足元の位置を返す
	public Vector3 GetActorOnPosition() {
		return onPlayerPosition.transform.position;
	}
		
	//指定した速度で開始させる
	public void StartRun(Vector2 firstVelocity) {
		coasterUpdater.StartRun (firstVelocity);

		audioSource.Play ();
	}

	//フックの位置を表示しない
	public void SetHookOff() {
		hookPraceObject.SetActive (false);
	}
		
	//フックの位置を表示する
	public void SetHookOn() {
		hookPraceObject.SetActive (true);
	}
}
