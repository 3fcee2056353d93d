/*
 * Performs a wall kick and then withholds air control. DoKabeJump sets velocity away from the
 * touched wall, zeroes controlValue and passes it to Test2_MoveAirAction. Once controlStopTime
 * (scaled in water) has passed since the kick, Update ends the kick state and raises controlValue
 * back toward 1, writing it to the air-move scale every frame.
 */
using UnityEngine;

public class Test2_KabeJumpControl : MonoBehaviour {
	private const float INF = 1e9f;

	public Test2_HitTrigger frontKabeJumpTrigger;
	public Test2_HitTrigger backKabeJumpTrigger;
	public Test2_HitManager footIgnoreTrigger;
	Test2_MoveAirAction moveAirAction;

	public float jumpScale = 1.0f;
	private float jumpIgnoreTime = 0.05f;
	private float jumpStartTime = -INF;
	bool isJumping;
	Rigidbody2D rigidbody2D;

    public bool jumpDirIsRight;
    public float waterSpeedScaleX = 1.5f;
    public float waterSpeedScaleY = 2.5f;
    public float waterTimeScale = 1.5f;
    public float jumpSpeedX = 5.0f;
	public float jumpSpeedY = 14.0f;
	public float controlStopTime = 1.0f;
	public float controlRecoverySpeed = 1.0f;
	float controlValue = 1.0f;

	Test2_PlayerWalkSound playerWalkSound;
	AudioSource audioSource;
	[HideInInspector]
	public bool isWater;

	// Use this for initialization
	void Start () {
		this.moveAirAction = GetComponent<Test2_MoveAirAction>();
		this.rigidbody2D = GetComponent<Rigidbody2D>();
		this.playerWalkSound = GetComponent<Test2_PlayerWalkSound>();
		this.audioSource = GetComponent<AudioSource>();
		}
	
	// Update is called once per frame
	void Update () {
		// With controlStopTime 1 and waterTimeScale 1.5, control stays at 0 for 1.5 s in water,
		// then recovers at 1.5 per second.
		float CONTROL_STOP_TIME = this.controlStopTime * (this.isWater ? this.waterTimeScale : 1);
		float CONTROL_RECOVERY_SPEED = this.controlRecoverySpeed * (this.isWater ? this.waterTimeScale : 1);

		// 壁キックから規定時間が経っていたら
		if(Time.time - this.jumpStartTime > CONTROL_STOP_TIME) {
			// 壁キック終了
			this.isJumping = false;
			// 回復
			this.controlValue = Mathf.Min(this.controlValue + CONTROL_RECOVERY_SPEED * Time.deltaTime, 1.0f);
		}

		this.moveAirAction.SetAllPowerScale(this.controlValue);
	}

	public bool CanKabeJump ()
	{
		if(this.isWater) return false;

		// 壁に接地している＝飛べないので判定しない
		// この優先順位だと壁すべりは飛べないようになる
		bool isKabeHit = IsKabeHitting();
		// jumpIgnoreTime blocks a second kick within 0.05 s of the last one; the start time begins
		// at -INF so the first check passes.
		return isKabeHit && Time.time - this.jumpStartTime >= this.jumpIgnoreTime;
	}

	// 壁キックを行う
	public void DoKabeJump() {
		this.jumpStartTime = Time.time;
		this.isJumping = true;

		float scaleX = this.isWater ? this.waterSpeedScaleX : 1.0f;
		float scaleY = this.isWater ? this.waterSpeedScaleY : 1.0f;

		// Keeps a higher upward speed the body already has instead of lowering it to jumpSpeedY.
		float maxJumpSpeedY = System.Math.Max(this.jumpSpeedY, this.rigidbody2D.velocity.y);

		this.rigidbody2D.velocity = new Vector2(this.jumpSpeedX * (IsRightDir() ? 1 : -1) * scaleX, maxJumpSpeedY * scaleY);

        this.jumpDirIsRight = IsRightDir();

		this.controlValue = 0.0f;
		this.moveAirAction.SetAllPowerScale(this.controlValue);

		this.audioSource.PlayOneShot(this.playerWalkSound.defaultWalkSoundB);
	}

	public bool IsKabeHitting ()
	{
		// 足裏センサーを除外しているのは、壁端での矛盾を除くため
		// ＝壁ジャンプセンサーが壁に触れていて、足裏が地面に触れているのはありえないので
		return (frontKabeJumpTrigger.IsHit || backKabeJumpTrigger.IsHit)
			&& !footIgnoreTrigger.IsHit;
	}

	public bool IsRightDir ()
	{

		bool isFront = frontKabeJumpTrigger.IsHit;
		bool isBack = backKabeJumpTrigger.IsHit;
		if(!isFront && !isBack) return false;

		float localScaleX = this.transform.localScale.x;

		// Facing right with the front trigger hit gives false, a leftward kick; a back-trigger hit
		// or a flipped scale inverts the result, so the kick points away from the wall.
		return (localScaleX >= 0) ^ isFront;
	}

	public bool IsKabeJumping ()
	{
		return this.isJumping;
	}

	public void StopKabeJump ()
	{
		this.isJumping = false;
	}
}
