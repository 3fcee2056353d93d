/*
 * Drives dolphin-style swimming and leaping for a body through DolphinMove, called with the pad
 * input and a move flag. While jump conditions fail it pushes the Rigidbody2D with a force
 * weighted by vertical speed, upward input, swim power and the second trigger; once CanJump holds
 * it adds one impulse sized from the current velocity, then a glide force on each later call while
 * IsDolphinJump is true. The jumped flag and dolphinStartTime link the phases, and the glide lasts
 * airDolphinTimeLength seconds. Test2_PlayerInWater, Rigidbody2D and Test2_PlayerAnimatorUpdater
 * are taken from the same object.
 */
using UnityEngine;

public class Test2_DolphinJump : MonoBehaviour {
	const int INF = 1000000000;

	public bool IsDolphinJump { get; private set; }

	public Test2_HitManager moveTrigger1;
	public Test2_HitManager moveTrigger2;
	public Test2_HitManager jumpTrigger;

	Test2_PlayerInWater playerInWater;
	Rigidbody2D rigidbody2D;
	Test2_PlayerAnimatorUpdater playerAnimator;

	bool jumped = false;
	bool canDolphinMove = false;

	float dolphinScale;


	// スピードの上昇=イルカの力に影響を与える値
	public float dolphinSpeedMaxScale = 1.8f; // クリック時イルカの力に与える最大倍率
	public float dolphinSpeedUpScale = 1.8f; // クリック時イルカの力に与える最大倍率
	public float airScaleMin = 4; // 水面ジャンプ力に与える値
	public float airScaleMax = 10; // 水面ジャンプ力に与える値
	public float secondTriggerScale = 0.7f; // 2番目のトリガーが入力された時、力に掛けられる
	public Vector2 detectNaname = new Vector2(1, 1); // 検知するままdolphinで45度2方向, 90度
	public Vector2 jumpSpeedMax = new Vector2(2, 17.5f); // クリック時スピードの最大値, 最大値に対するスピード影響率
	public Vector2 airDolphinPower = new Vector2(400, 0); // ジャンプしてからの力
	public float airDolphinRegravity = 500; // 重力
	public float airDolphinTimeLength = 0.5f; // ジャンプして時間
	public Vector2 waterDolphinPower = new Vector2(1000, 1000); // 水面から顔を出した時のイルカの力


	// イルカを上に上げる方向
	public float upStartMinInput = 0.1f;
	public float upStartMaxInput = 0.3f;
	public float upStartMinVelocity = -4;
	public float upStartMaxVelocity = 0;
	public float upStartMinSwim = 0;
	public float upStartMaxSwim = 0.5f; // この速さで浮かぶと顔が出せる(上に上がった時)
	float dolphinStartTime = -INF;

	// Use this for initialization
	void Start () {
		playerInWater = GetComponent<Test2_PlayerInWater>();
		rigidbody2D = GetComponent<Rigidbody2D>();
		playerAnimator = GetComponent<Test2_PlayerAnimatorUpdater>();
	}

	public void DolphinMove(Vector2 analogPad, bool move) {
		if (move) {
			canDolphinMove = true;
			if (!CanJump()) {
				// Maps vertical speed from upStartMinVelocity..upStartMaxVelocity to 0..1; with
				// defaults -4..0, vy -2 gives 0.5, and pad y 0.2 likewise gives 0.5 below.
				float rDownToHighVelocity = Mathf.Min(1, Mathf.Max(0, 
					(rigidbody2D.velocity.y - upStartMinVelocity) / (upStartMaxVelocity - upStartMinVelocity)));
				// 0.1~0.3を0-1
				float rDownToHighInput = Mathf.Min(1, Mathf.Max(0,
					(analogPad.y - upStartMinInput) / (upStartMaxInput - upStartMinInput)));
				// 水中と空中の判定のgradually0-1
				float rSwimPower = Mathf.Min(1, Mathf.Max(0, playerInWater.GetSwimPowerScale()));

				// ２つ目のTriggerの入力
				float rSecondTrigger = IsTriggerHit(moveTrigger2) ? secondTriggerScale : 1;
				// analogPadを水中の力にする
				Vector2 dolphinAddForce = Vector2.zero;
				if (analogPad.y != 0) {
					// Rescales the pad so y equals waterDolphinPower.y, then caps |x| at
					// waterDolphinPower.x; pad (0.5,0.25) with (1000,1000) gives (2000,1000),
					// capped to (1000,1000). Pad x with zero y adds no force.
					dolphinAddForce = analogPad * (waterDolphinPower.y / analogPad.y);
					dolphinAddForce.x = Mathf.Min(waterDolphinPower.x, Mathf.Abs(dolphinAddForce.x)); // x方向はもとに近い
				}
				Vector2 force = dolphinAddForce * rDownToHighVelocity * rDownToHighInput * rSwimPower
					* rSecondTrigger;
				// x was made non-negative above, so facing alone sets its sign.
				force.x *= playerAnimator.IsRightDir() ? 1 : -1;
				rigidbody2D.AddForce(force * Time.deltaTime, ForceMode2D.Force);
				jumped = false;
				canDolphinMove = true;
				IsDolphinJump = false;
			}
			// Tested again instead of using else: the push branch clears jumped, so if the glide
			// window had expired the same call can start a new impulse.
			if (CanJump()) {
				if (!jumped) {
					Vector2 dolphinLeft = new Vector2(detectNaname.x , detectNaname.y).normalized;
					Vector2 dolphinRight = new Vector2(-detectNaname.x , detectNaname.y).normalized;
					// Takes the larger velocity component along the two mirrored diagonals; with
					// velocity (7,7) and default settings that is about 9.9, scaled to (9.9-4)/6,
					// roughly 0.98.
					float vDolphin = Mathf.Max(Vector2.Dot(dolphinLeft, rigidbody2D.velocity), 
							Vector2.Dot(dolphinRight, rigidbody2D.velocity));
					dolphinScale = Mathf.Min(1, Mathf.Max(0,
						(vDolphin - airScaleMin) / (airScaleMax - airScaleMin)));

					// With both scales at 1.8, any speed of 1 or more gives 1.8.
					float speedScale = Mathf.Min(dolphinSpeedMaxScale, dolphinSpeedUpScale * 
					                             rigidbody2D.velocity.magnitude);
					float dolphinPowerScale = speedScale * dolphinScale;
					float dolphinXSpeed = Mathf.Abs(rigidbody2D.velocity.x) * dolphinPowerScale;
					float dolphinYSpeed = dolphinScale * jumpSpeedMax.y;
					Vector3 dolphinSpeedMax = new Vector2(
						Mathf.Min(dolphinXSpeed, jumpSpeedMax.x), dolphinYSpeed);
					// Only the shortfall to the target speed is added, never a slowdown;
					// multiplied by mass, the impulse changes velocity by exactly that shortfall.
					Vector2 dolphinAcceler = new Vector2(dolphinSpeedMax.x - Mathf.Abs(rigidbody2D.velocity.x),
					             dolphinSpeedMax.y - rigidbody2D.velocity.y);
					dolphinAcceler.x = Mathf.Max(0, dolphinAcceler.x);
					dolphinAcceler.y = Mathf.Max(0, dolphinAcceler.y);
					dolphinAcceler.x *= playerAnimator.IsRightDir() ? 1 : -1;
					Vector2 force = dolphinAcceler * rigidbody2D.mass;
					rigidbody2D.AddForce(
						force,
						ForceMode2D.Impulse);
					jumped = true;
					// Starts the window CanJump checks.
					dolphinStartTime = Time.time;
					IsDolphinJump = false;
				}
				else {
					Vector2 shiftedVelocity = rigidbody2D.velocity.normalized;
					// Glide force follows the velocity direction per axis, plus constant upward
					// lift, all scaled by the leap's dolphinScale, so a weak leap glides weakly.
					Vector2 shiftedPower = new Vector2(shiftedVelocity.x * airDolphinPower.x, shiftedVelocity.y * airDolphinPower.y) / rigidbody2D.mass;
					Vector2 regravity = new Vector2(0, airDolphinRegravity);
					rigidbody2D.AddForce(
						(shiftedPower + regravity) * dolphinScale * Time.deltaTime ,
						ForceMode2D.Force);
					IsDolphinJump = true;
				}
			}
		}
		else {
			// Keeps CanJump false until the next call with move set.
			canDolphinMove = false;
			IsDolphinJump = false;
		}
	}

	public void UpdateInfo(bool canDolinMove) {
		// DolphinMove sets this back to true on any call with move true.
		canDolphinMove = canDolinMove;
	}

	public bool CanDolphinMove() {
		return CanMove() || CanJump();
	}
	bool CanMove() {
		bool ret = true;

		ret &= playerInWater.IsWater;
		ret &= playerInWater.IsSwim;
		ret &= ! IsTriggerHit(moveTrigger1);
		ret &= rigidbody2D.velocity.y >= upStartMinVelocity;

		return ret;
	}
	bool CanJump() {
		bool ret = true;

		// After a leap, jumping stays allowed only during the glide window.
		ret &= !jumped || Time.time - dolphinStartTime < airDolphinTimeLength; // 二回目のジャンプはイルカが出来なくなると同時に出来るようにする
		ret &= ! playerInWater.IsWater;
		ret &= ! jumpTrigger.IsHit;
		ret &= canDolphinMove;

		return ret;
	}
	bool IsTriggerHit(Test2_HitManager trigger) {
		return trigger.IsHit;
	}
}
