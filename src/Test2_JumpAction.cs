/*
 * Runs a variable-height jump on the attached Rigidbody2D. Each StartJumpUp call adds an impulse
 * that sets upward speed to what a scaled height needs, and the first call of a jump plays the
 * jump sound. Update ends the jump once the body stops rising while a foot sensor hits, or, in
 * water, once waterJumpingTimeLength has passed. NotJump clears the press latch so the next press
 * starts a new timing window.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Test2_JumpAction : MonoBehaviour {
	private const float INF = 1e9f;

	public Test2_HitManager footCollider;
	public Test2_HitManager footTrigger;
	public float jumpHeight = 1.8f;
	public float waterJumpHeight = 0.6f;
	public float jumpingTimeLength = 0.5f;
	public float waterJumpingTimeLength = 1.0f;
	/// <summary>
	/// Starting far in the past makes the elapsed time huge, so the continuation window in
	/// CanStartJump stays closed before the first jump.
	/// </summary>
	float jumpStartTime = -INF;
	public bool waterInfinityJump = true;
	private Rigidbody2D rigidbody2D;
	private bool isJumping;
	public AudioClip jumpSound;
	private Test2_PlayerWalkSound walkSound;
	private AudioSource audioSource;
	[HideInInspector]
	public bool isWater;

	private bool jumpInput;


	public bool IsJumping {
		get { return this.isJumping; }
	}

	// Use this for initialization
	void Start () {
		this.rigidbody2D = GetComponent<Rigidbody2D>();
		this.walkSound = GetComponent<Test2_PlayerWalkSound>();
		this.audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		// ジャンプ終了を判定する
		if (IsJumping) {
			const float ESPSILON = 0.001f;

			// 足が接地している場合
			if (this.rigidbody2D.velocity.y < ESPSILON
				&& FootHitting()
			) {
				// ジャンプ終了
				StopJump();
			}

			if (this.isWater) {
				if(Time.time - this.jumpStartTime > waterJumpingTimeLength) StopJump();
			}
		}
	}

	public bool IsAir ()
	{
		return !FootHitting ();
	}

	bool FootHitting()
	{
		// && binds before ||, so the foot trigger counts only while not jumping, but the foot
		// collider counts at any time.
		return !this.isJumping && this.footTrigger.IsHit 
			|| this.footCollider.IsHit;
	}

	// ジャンプ可能か判定する
	public bool CanStartJump() {
		if (this.isWater) return false;


		// ①ジャンプが始まっていない　かつ　足がどこかにあたっている
		bool canStartFromGround = !this.isJumping
			&& FootHitting();
		// ＝＝＝＝＝＝＝＝＝＝＝＝= または ＝＝＝＝＝＝＝＝＝＝＝＝＝
		// ②ジャンプ中　かつ　ジャンプ開始から規定時間が経っていない
		bool canContinueJump = this.isJumping
			&& Time.time - this.jumpStartTime < (this.isWater ? this.waterJumpingTimeLength : this.jumpingTimeLength);

		// ①または②　ならジャンプ開始可能
		return canStartFromGround
			|| canContinueJump;
	}

	// 上にジャンプする
	public void StartJumpUp(float par) {
		// The start time is taken only on the first call of a press; repeated calls while held
		// keep it until NotJump resets the latch.
		if(!this.jumpInput) {
			this.jumpStartTime = Time.time;
			this.jumpInput = true;
		}

		// 必要な最高高さ
		float requireHeight = par * (this.isWater ? this.waterJumpHeight : this.jumpHeight);
		// 物理的に跳ばせるyスピードの最大値
		float maxVelocityY = 0 // 停止しているとき＝0
			+ Mathf.Sqrt(
			2 * (this.rigidbody2D.gravityScale 
			// 地球上での重力（負）
			* Mathf.Abs(Physics2D.gravity.y)) * requireHeight);
		// 調整のための値 = 減速分＋理想速度
		float jumpPower = maxVelocityY - this.rigidbody2D.velocity.y;

		
		
		// 制限・調整
		float forcePower = this.rigidbody2D.mass * jumpPower;
		// 力を加えて上昇
		Vector2 jumpForce = new Vector2(0, forcePower);
		// The needed speed is sqrt(2·g·h); with gravityScale 1, gravity -9.81, par 1 and height
		// 1.8 that is about 5.94, and an impulse of mass times the shortfall brings vy to that
		// value whatever it was before.
		this.rigidbody2D.AddForce(jumpForce, ForceMode2D.Impulse);


		// ジャンプを開始する場合
		if(! this.isJumping) {
			// ジャンプ開始音を鳴らす
			this.audioSource.PlayOneShot(this.jumpSound);
		}

		this.isJumping = true;
	}

	public void NotJump(){
		this.jumpInput = false;

		StopJump();
	}

	public void StopJump() {
		this.isJumping = false;
	}
}
