/*
 * Turns a wall slide into a climb. When hitManager is clear, Test2_KabeSuberiControl reports a
 * wall connection, no wall kick is active, a ground jump is not possible and a hook can be
 * retracted, Update lifts vertical speed to at least jumpSpeedY, retracts one hook and suspends
 * the slide for kabeSuberiStopTime. Once that suspension clears IsKabeConnecting, the same Update
 * applies one sideways impulse and ends the climb.
 */
using UnityEngine;

public class Test2_KabeNoboriControl : MonoBehaviour {
	public Test2_HitManager hitManager;
	Test2_KabeSuberiControl kabeSuberiControl;
	Test2_SendHookAction sendHookAction;
	SmartPhoneAcceleration spAcceleration;
	Test2_KabeJumpControl kabeJumpControl;
	Test2_JumpAction jumpAction;

	bool isKabeCliming;
	public float jumpSpeedY = 10.0f;
	Rigidbody2D rigidbody2D;
	bool forceAdded;
	public float magaruPowerX = 0.3f;
	public float kabeSuberiStopTime = 0.3f;
	bool kabeDirRight;

	public bool IsKabeCliming {
		get { return this.isKabeCliming; }
	}

	// Use this for initialization
	void Start () {
		this.kabeSuberiControl = GetComponent<Test2_KabeSuberiControl> ();
		this.rigidbody2D = GetComponent<Rigidbody2D> ();
		this.sendHookAction = GetComponent<Test2_SendHookAction> ();
		this.spAcceleration = GetComponent<SmartPhoneAcceleration> ();
		this.kabeJumpControl = GetComponent<Test2_KabeJumpControl> ();
		this.jumpAction = GetComponent<Test2_JumpAction> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!this.isKabeCliming) {
			bool isStartClimbing = true;

			// 矛盾法則に負けていない
			isStartClimbing &= !this.hitManager.IsHit;
			// 壁にすべって（張り付いて）いる
			isStartClimbing &= this.kabeSuberiControl.IsKabeConnecting;
			// 壁キック中でない
			isStartClimbing &= !this.kabeJumpControl.IsKabeJumping();
			// 足場ジャンプできる状態でない
			isStartClimbing &= !this.jumpAction.CanStartJump();
			// 片方の鉤爪を格納できる
			isStartClimbing &= this.sendHookAction.CanRemoveHookLeft() || this.sendHookAction.CanRemoveHookRight();

			if(isStartClimbing) {
				// スピードを上げる
				float jumpSpeed = Mathf.Max(this.rigidbody2D.velocity.y, this.jumpSpeedY);
				this.rigidbody2D.velocity = new Vector2(this.rigidbody2D.velocity.x, jumpSpeed);

				// 鉤爪を格納する
				if (this.sendHookAction.CanRemoveHookLeft()) {
					// The left hook is retracted whenever it can be.
					this.sendHookAction.RemoveHookLeft();
				} else {
					this.sendHookAction.RemoveHookRight();
				}

				// 壁のぼり開始
				this.isKabeCliming = true;
				this.forceAdded = false;
				// 壁へのくっつきが強制終了するのを防ぐため
				this.kabeDirRight = this.kabeSuberiControl.IsKabeDirRight();
				// KabeSuberiControlへ通知
				this.kabeSuberiControl.StopKabeSuberi(this.kabeSuberiStopTime);
			}
		}

		if (this.isKabeCliming) {
			if (!this.forceAdded) {
				if (!this.kabeSuberiControl.IsKabeConnecting) {
					// プレイヤーを壁へ密着させる
					float scaleX = 0;
					// 入力を調べる
					float stickInputX = this.spAcceleration.GetAnalogpad().x;
					// scaleX stays 0, giving a zero impulse, unless the stick points toward the
					// recorded wall side.
					if(stickInputX < 0 && !this.kabeDirRight) scaleX = -1;
					if(stickInputX > 0 && this.kabeDirRight) scaleX = 1;

					this.rigidbody2D.AddForce(new Vector2(scaleX * this.magaruPowerX, 0) , ForceMode2D.Impulse);
					this.forceAdded = true;
				}
			}

			// 壁すべり（くっつき）が切れたら終了
			if(!this.kabeSuberiControl.IsKabeConnecting) {
				this.isKabeCliming = false;
			}
		}
	}
}
