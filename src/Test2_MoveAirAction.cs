/*
 * Applies air movement and drag as forces on the Rigidbody2D, all multiplied by allPowerScale,
 * which Test2_KabeJumpControl lowers after a wall kick. FixedUpdate adds velocity-proportional
 * drag once StartFliction was called and speed reaches flictionStartSpeed; AddForce turns an input
 * vector into a deltaTime-scaled force.
 */
using UnityEngine;

public class Test2_MoveAirAction : MonoBehaviour {
	private bool flictionStarted;

	private Rigidbody2D myRigidbody2D;
	[HideInInspector]
	public bool isWater;
	public float flictionRateX = 37f;
	public float flictionRateY = 39f;
	public float flictionStartSpeed = 10f;
	public float moveAirPowerX = 10f;
	public float speedMaxX = 10f;
	public float waterXPower = 500f;
	public float waterYUpPower = 900f;
	public float waterYDownPower = 900;
	public float waterSpeedMaxX = 10f;
	public float reversePowerScale = 2;
	public float waterInputSensitivity = 10;

	public float allPowerScale = 1.0f;

	
	// Use this for initialization
	void Start () {
		myRigidbody2D = GetComponent<Rigidbody2D>();
	}
	
	void FixedUpdate () {
		// 摩擦
		if(this.flictionStarted) {
			Vector2 velocity = this.myRigidbody2D.velocity;
			if (velocity.magnitude >= this.flictionStartSpeed) {
				Vector2 frictionX = velocity * this.flictionRateX * -1 * this.myRigidbody2D.mass;
				Vector2 frictionY = velocity * this.flictionRateY * -1 * this.myRigidbody2D.mass;
				// Only the x part of the x-rate product and the y part of the y-rate product are
				// kept, giving separate drag rates per axis.
				Vector2 friction = new Vector2(frictionX.x, frictionY.y);
				this.myRigidbody2D.AddForce( friction * Time.deltaTime * this.allPowerScale);
			}


		}	
	}

	private float LimitValue(float value, float limit) {
		return Mathf.Min (limit, Mathf.Max (-limit, value));
	}

	public void AddForce (Vector2 par)
	{
		// 逆向き入力は必ず許容
		// または　最高速以下なら速さ関係なく
		bool isReverse = Vector2.Dot(this.myRigidbody2D.velocity, par) < 0;
		bool isWeakSpeed = this.isWater || Mathf.Abs(this.myRigidbody2D.velocity.x) < this.speedMaxX;
		// Input against current motion is always accepted; otherwise force is added only while
		// horizontal speed is under speedMaxX, or at any speed in water.
		if(isReverse || isWeakSpeed) {
			// 方向
			float speedX = (this.isWater) ? this.waterXPower : this.moveAirPowerX;
			// Out of water, input produces no vertical force.
			float speedY = 0;

			if(this.isWater) {
				speedY = par.y < 0 ? this.waterYDownPower : this.waterYUpPower;
			}

			Vector2 powerPar = par;

			if(this.isWater) {
				powerPar *= this.waterInputSensitivity;

				// Water input is amplified then clamped: 0.05 becomes 0.5, while 0.3 becomes 3 and
				// is clamped to 1.
				powerPar.x = Mathf.Min(1, Mathf.Max(-1, powerPar.x));
				powerPar.y = Mathf.Min(1, Mathf.Max(-1, powerPar.y));
			}

			float forceX = powerPar.x * speedX * (isReverse ? this.reversePowerScale : 1) * this.myRigidbody2D.mass;
			float forceY = powerPar.y * speedY * this.myRigidbody2D.mass;
			this.myRigidbody2D.AddForce(new Vector2(forceX, forceY) * Time.deltaTime * this.allPowerScale);
		}

	}

	public void SetAllPowerScale (float value)
	{
		this.allPowerScale = value;
	}

	public bool CanMoveAir ()
	{
		return true;
	}

	public void StartFliction ()
	{
		this.flictionStarted = true;
	}

	public void EndFliction() {
		this.flictionStarted = false;
	}
}
