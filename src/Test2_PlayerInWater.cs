/*
 * Tracks water state and breath for the player. Update merges the registered Test2_ChissokuArea
 * and Test2_NotChissokuArea sets into two flags, one for water movement and one for breath drain.
 * The first sets isWater on five movement components, changes animation speed, adds lift and drag,
 * and spawns splash effects on entry and exit; the second drains life per hit area or otherwise
 * restores it. Life drives the Test2_ChissokuUI value and fade, and negative life requests damage
 * each frame. Swim is called with stick input to build and spend swim power as thrust.
 */
using UnityEngine;

public class Test2_PlayerInWater : MonoBehaviour {
	public GameObject footCollider;
	public GameObject footTrigger;
	public GameObject airEffectPrefab;
	public GameObject waterEffectPrefab;
	public AudioClip airJumpAudio;
	public AudioClip waterInAudio;

	Rigidbody2D rigidbody2D;
	Test2_ChissokuUI chissokuUI;
	Test2_DamageControl damageControl;
	Test2_PlayerAnimatorUpdater animatorUpdater;
	Test2_JumpAction jumpAction;
	Test2_KabeJumpControl kabeJumpControl;
	Test2_PlayerWalkAction playerWalk;
	Test2_MoveAirAction moveAirAction;
	Test2_KabeSuberiControl kabeSuberiControl;
	AudioSource audioSource;

	float life;
	/// <summary>
	/// Starts well below -uiAlphaTime so the UI stays hidden until life first changes.
	/// </summary>
	float visibleLife = -100;
	float currentSwimPower = 100;

	public float maxLife = 100;
	public float autoReverse = 1000;
	public float uiVisibleTime = 4; // + ↑ alphaTime
	public float uiAlphaTime = 2;
	public float regravityPower = 1f;
	public Vector2 reverseFliction = new Vector2(50, 20);
	public float swimPowerMax = 650;
	public float swimPowerScale = 100;
	public float swimPowerDwon = 200;
	public float swimPowerUp = 50;
	public float swimPowerFactorSpeed = 10;
	public float swimRegravity = 300;
	public float swimYDownPowerScale = 0.2f;
	public float swimYUpPowerScale = 1.5f;
	public float waterAnimationSpeed = 0.5f;

	public float awaEffectStartY = -10;
	public float waterEffectStartY = 10;

	public bool IsWater {
		get; private set;
	}
	public bool IsSwim {
		get; private set;
	}

	void OnEnable() {
		this.life = this.maxLife;
	}

	public float GetRestLifePar ()
	{
		return life / maxLife;
	}
	
	System.Collections.Generic.HashSet<Test2_ChissokuArea> chissokuAreas = new System.Collections.Generic.HashSet<Test2_ChissokuArea>();
	System.Collections.Generic.HashSet<Test2_NotChissokuArea> notChissokuAreas = new System.Collections.Generic.HashSet<Test2_NotChissokuArea>();

	void Start(){
		this.chissokuUI = GameObject.Find("ChissokuUI").GetComponent<Test2_ChissokuUI>();
		this.damageControl = GetComponent<Test2_DamageControl>();
		// Respawn is added to a static event, so a respawn refills life.
		Test2_SceneRespawnControl.respawnAction += Respawn;
		this.animatorUpdater = GetComponent<Test2_PlayerAnimatorUpdater>();
		this.jumpAction = GetComponent<Test2_JumpAction>();
		this.playerWalk = GetComponent<Test2_PlayerWalkAction>();
		this.kabeJumpControl = GetComponent<Test2_KabeJumpControl>();
		this.moveAirAction = GetComponent<Test2_MoveAirAction>();
		this.rigidbody2D = GetComponent<Rigidbody2D>();
		this.kabeSuberiControl = GetComponent<Test2_KabeSuberiControl>();
		this.audioSource = GetComponent<AudioSource>();
	}


	void Respawn ()
	{
		this.life = this.maxLife;
	}


	public void AddChissokuArea(Test2_ChissokuArea chissokuArea)
	{
		chissokuAreas.Add(chissokuArea);
	}

	public void AddNotChissokuArea(Test2_NotChissokuArea notChissokuArea)
	{
		notChissokuAreas.Add(notChissokuArea);
	}

	void DownLife(float value){
		this.life -= value;
	}

	void Update(){
		bool isHit = false;
		bool inChissokuArea = false;
		// Any hit area turns both flags on; a hit not-area clears the drain flag, but clears water
		// movement only when its isWaterMove is false.
		foreach(var area in this.chissokuAreas) 
		{
			// どれかにあたれば水中
			inChissokuArea |= area.IsHit;
			isHit |= area.IsHit;
		}

		foreach(var notArea in this.notChissokuAreas) 
		{
			// どれかにあたればキャンセル
			inChissokuArea &= !notArea.IsHit;
			isHit &= !(notArea.IsHit && !notArea.isWaterMove);
		}

		if (!inChissokuArea) {
			// 生命復活
			this.life = Mathf.Min (this.maxLife, life + this.autoReverse * Time.deltaTime);
		} else {
			// Overlapping hit areas each drain, so their speeds add up.
			foreach (var area in this.chissokuAreas) {
				// どれかにあたれば
				if (area.IsHit) {
					// 生命吸収
					DownLife (area.ChissokuDownSpeed * Time.deltaTime);
				}
			}
		}

		if (!isHit) {
			this.animatorUpdater.SetAnimationSpeed(1);

			this.jumpAction.isWater = false;
			this.playerWalk.isWater = false;
			this.kabeJumpControl.isWater = false;
			this.moveAirAction.isWater = false;
			this.kabeSuberiControl.isWater = false;

			if(IsWater) {
				this.IsWater = false;

				// The exit splash needs a rise faster than waterEffectStartY and skips the first
				// five frames.
				if(this.IsAddWaterEffectr()) {
					AddWaterEffect();
				}
			}
		} else {
			this.animatorUpdater.SetAnimationSpeed(this.waterAnimationSpeed);

			Rigidbody2D rigidbody2D = GetComponent<Rigidbody2D>();
			// 自重減算
			rigidbody2D.AddForce(
				new Vector2(0, this.regravityPower) * Time.deltaTime, 
				ForceMode2D.Force);
			
			
			// 減速
			Vector2 reverse = new Vector2(
				-rigidbody2D.velocity.x * this.reverseFliction.x,
				-rigidbody2D.velocity.y * this.reverseFliction.y);
			// Drag is proportional to velocity per axis; vx 2 with factor 50 gives -100 times
			// deltaTime.
			rigidbody2D.AddForce(reverse * Time.deltaTime, ForceMode2D.Force);

			this.jumpAction.isWater = true;
			this.playerWalk.isWater = true;
			this.kabeJumpControl.isWater = true;
			this.moveAirAction.isWater = true;
			this.kabeSuberiControl.isWater = true;

			if (!this.IsWater) {
				this.IsWater = true;

				// Entry effects need a fall faster than awaEffectStartY.
				if(this.IsAddAwaEffect()) {
					AddAwaEffect();
					AddWaterEffect();
				}
			}
		}

		// 体力変更がかかっている間は表示する
		if (this.life != this.maxLife) {
			// Full opacity lasts uiVisibleTime after life is back to full, then alpha falls
			// linearly; with 4 and 2, visibleLife -1 gives (2 - 1) / 2 = 0.5, and the UI hides
			// below -2.
			this.visibleLife = this.uiVisibleTime;
		}

		// 表示時間制限
		this.visibleLife -= Time.deltaTime;

		// フォントへ渡す
		// 表示不透過
		this.chissokuUI.SetVisible (this.visibleLife > -this.uiAlphaTime);
		this.chissokuUI.SetAlpha (Mathf.Min (1, (this.uiAlphaTime + this.visibleLife) / this.uiAlphaTime ));
		// 表示完成
		this.chissokuUI.SetValue(Mathf.Max (0, (int) ( this.life + 0.4999f) ));

		// ダメージ制御
		if (this.life < 0) {
			this.damageControl.SetDamage(1.0f);
		}
	}

	private void AddAwaEffect ()
	{
		GameObject instance = (GameObject) Instantiate(this.airEffectPrefab, this.transform.position, Quaternion.identity);

		// Speed divided by |awaEffectStartY|, capped at 1.6; a speed of 12 gives 1.2.
		float size = Mathf.Min (1.6f, Mathf.Abs (this.rigidbody2D.velocity.magnitude) / Mathf.Abs (this.awaEffectStartY));

		this.audioSource.PlayOneShot (this.waterInAudio);

		instance.GetComponent<Test2_TobikomiAwa> ().SetValues (this.rigidbody2D.velocity, size);
		instance.transform.parent = this.transform;
	}

	private bool IsAddAwaEffect ()
	{
		return this.rigidbody2D.velocity.y < awaEffectStartY && Time.frameCount >= 5;
	}

	private void AddWaterEffect ()
	{
		// Spawned two frames' travel back along the velocity.
		GameObject instance = (GameObject) Instantiate(this.waterEffectPrefab, this.transform.position - (Vector3) this.rigidbody2D.velocity * Time.deltaTime * 2, Quaternion.identity);

		float size = Mathf.Min (3, Mathf.Abs (this.rigidbody2D.velocity.magnitude) / Mathf.Abs (this.waterEffectStartY));

		if (this.rigidbody2D.velocity.y < 0) {
			size *= 0.6f;
		}

		this.audioSource.PlayOneShot (this.airJumpAudio);

		instance.GetComponent<Test2_MizusibukiWater> ().SetValues (this.rigidbody2D.velocity, size);
	}

	private bool IsAddWaterEffectr ()
	{
		return this.rigidbody2D.velocity.y > waterEffectStartY && Time.frameCount >= 5;
	}

	public float GetSwimPowerScale() {
		return this.currentSwimPower / this.swimPowerMax;
	}

	public void Swim(Vector2 analogpad, bool accel){

		float magnitude = this.rigidbody2D.velocity.magnitude;

		if (accel) {
			float factor = Vector2.Dot(analogpad.normalized, rigidbody2D.velocity.normalized);

			// Power grows by swimPowerUp per second but is never below speed times
			// swimPowerFactorSpeed, capped at swimPowerMax; a speed of 20 lifts it to at least
			// 200.
			currentSwimPower = Mathf.Min(swimPowerMax, Mathf.Max(currentSwimPower + this.swimPowerUp * Time.deltaTime, magnitude * this.swimPowerFactorSpeed));

			// 逆順
			if(factor < 0) {
				// Not scaled by deltaTime: a fully reversed input (factor -1) subtracts min(200,
				// 300) = 200 per call, a factor of -0.5 subtracts 150.
				currentSwimPower = Mathf.Max(0, currentSwimPower - Mathf.Min(this.swimPowerDwon, this.swimPowerDwon * -factor * 1.5f));
			}
		}else
		{
			currentSwimPower = Mathf.Max(0, currentSwimPower - this.swimPowerDwon * Time.deltaTime);
		}

		this.IsSwim = accel;

		// 入水判定＆重力補正
		if(this.IsWater){
			// Thrust follows the current velocity direction and is capped by swimPowerScale times
			// speed, so a still body gets none.
			float thrust = Mathf.Min(this.currentSwimPower, this.swimPowerScale * this.rigidbody2D.velocity.magnitude);
			Vector2 normalized = this.rigidbody2D.velocity.normalized;

			Vector2 regravity = accel ? new Vector2(0, this.swimRegravity) : Vector2.zero;

			// Downward thrust is weakened and upward thrust boosted before the impulse, which is
			// then scaled by deltaTime.
			if(normalized.y < 0) normalized.y *= this.swimYDownPowerScale;
			if(normalized.y > 0) normalized.y *= this.swimYUpPowerScale;

			this.rigidbody2D.AddForce(
				(normalized * thrust + regravity) * Time.deltaTime, 
				ForceMode2D.Impulse);
		}
	}

}
