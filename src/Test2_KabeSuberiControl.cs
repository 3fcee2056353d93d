/*
 * Handles sticking to and sliding down a wall each physics step. A front-trigger hit with the foot
 * trigger clear and out of water counts as wall contact, which becomes a connection when vertical
 * speed is under a threshold chosen by whether a hook wire is attached. Hooked or connected states
 * get braking impulses against vertical speed, and a connected body is pushed sideways into the
 * wall. StopKabeSuberi suspends all of this for a given time.
 */
using UnityEngine;

public class Test2_KabeSuberiControl : MonoBehaviour {
	private const float INF = 1e9f;

	// 壁にくっついている（ずり落ちていない）か
	bool isKabeConnecting; 
	
	private Rigidbody2D rigidbody2D;

	[HideInInspector]
	public bool isWater;

	// 飛ぶスピードを止める
	float stopLength;
	/// <summary>
	/// With stopLength 0 and a start of -1, the suspension check is false until StopKabeSuberi is
	/// first called.
	/// </summary>
	float stopStartTime = -1;

	public float normalStopScale = 0.5f;
	public float wiredStopDownScale = 0.5f;
	public float wiredStopUpScale = 0.5f;
	public float hookNearDistance = 1.0f;
	public float hookCatchingStartY = 5.0f;
	public float normalCatchingStartY = 5.0f;
	public float haritsukiPowerNormal = 0.5f;
	public float haritsukiPowerHook = 0.2f;
	public float haritsukiPowerWater = 0.1f;
	public float regravityPower = 1.0f;

	public Test2_HitTrigger frontHitTrigger;
	public Test2_HitTrigger backHitTrigger;
	public Test2_HitManager footHitTrigger;
	Test2_SendHookAction sendHookAction;
	Test2_KabeJumpControl kabeJumpControl;

	public bool IsKabeConnecting {
		get { return this.isKabeConnecting; }
	}

	// Use this for initialization
	void Start () {
		this.rigidbody2D = GetComponent<Rigidbody2D>();
		this.sendHookAction = GetComponent<Test2_SendHookAction>();
		this.kabeJumpControl = GetComponent<Test2_KabeJumpControl>();
	}
	
	void FixedUpdate () {
		Vector2 velocity = this.rigidbody2D.velocity;

		if(Time.time - this.stopStartTime < this.stopLength) {
			this.isKabeConnecting = false;
			// Returning early skips every impulse below, so the body moves freely during the
			// suspension.
			return ;
		}

		if(IsKabeHitting()) {
			if(IsHookHitting()) {
				this.isKabeConnecting = velocity.y < this.hookCatchingStartY;
			}


			if(! IsHookHitting()) {
				this.isKabeConnecting = velocity.y < this.normalCatchingStartY;
			}

			if(IsHookHitting() && (IsKabeConnecting || IsHookOver())) {
				// ブレーキの強さ
				float brakePower = velocity.y > 0 ? this.wiredStopDownScale : this.wiredStopUpScale;
				float brakeAddForce = velocity.y * -1 *  brakePower; // 抗力
				this.rigidbody2D.AddForce(new Vector2(0, brakeAddForce), ForceMode2D.Impulse);

				// 引っ掛かりポイントが下にある
				// または　離れ初めの時
				// 重力の効きをよくする
				if(!IsHookOver()) {
					// Runs only while the hook is above the player, since IsHookOver is true when
					// the hook is level or below.
					float regravityPower = this.regravityPower * this.rigidbody2D.mass;
					this.rigidbody2D.AddForce(new Vector2(0, regravityPower) , ForceMode2D.Impulse);
				}
			}

			// 普通に壁押し付け中なら
			if(!IsHookHitting() && this.isKabeConnecting) {
				float normalStopScale = this.normalStopScale;
				// 上向き込みとうまくマッチしない

				if(velocity.y <= 0) {
					// Brakes only when not rising; with mass 1 and scale 0.5, a fall of -4 gets an
					// impulse of +2, halving the speed.
					float normalAddForce = velocity.y * -1 *  normalStopScale; // 抗力
					this.rigidbody2D.AddForce(new Vector2(0, normalAddForce), ForceMode2D.Impulse);
				}
			}
		}

		if(!IsKabeHitting()) {
			this.isKabeConnecting = false;
		}

		if(IsKabeConnecting) {
			// はりつき
			float moveAddForce = this.isWater ? 
				this.haritsukiPowerWater : IsHookHitting() ? this.haritsukiPowerHook : this.haritsukiPowerNormal;
			// Sign comes from IsKabeDirRight: front trigger while facing right, or back trigger
			// while facing left, means the wall is to the right.
			moveAddForce *= (IsKabeDirRight() ? 1 : -1);
			this.rigidbody2D.AddForce(new Vector2(moveAddForce, 0) , ForceMode2D.Impulse);
		}
	}

	public void StopKabeSuberi(float length) {
		this.stopStartTime = Time.time;
		this.stopLength = length;
	}

	private bool IsHookNear() {
		if(!IsHookHitting()) {
			return false;
		}

		Vector3 hookPos = GetHookPos();
		return (this.transform.position - hookPos).magnitude < this.hookNearDistance;
	}

	private bool IsHookOver() {
		if (!IsHookHitting()) {
			return false;
		}
		
		Vector3 hookPos = GetHookPos();
		return (hookPos - this.transform.position).y <= 0;
	}

	private Vector3 GetHookPos() {
		if(!IsHookHitting()) return Vector3.zero;
		// The left hook is used whenever it has a wire opponent.
		return this.sendHookAction.HasWireOpponentLeft() ? this.sendHookAction.GetLeftHook().transform.position :
			this.sendHookAction.GetRightHook().transform.position;

	}

	public bool IsKabeDirRight() {
		return (this.frontHitTrigger.IsHit && this.transform.localScale.x >= 0) ||
			(this.backHitTrigger.IsHit && this.transform.localScale.x < 0);
	}

	public bool IsKabeHitting() {
		return this.frontHitTrigger.IsHit && !this.footHitTrigger.IsHit && !this.isWater;
	}

	private bool IsHookHitting() {
		return this.sendHookAction.HasWireOpponentLeft() || this.sendHookAction.HasWireOpponentRight();
	}
}
