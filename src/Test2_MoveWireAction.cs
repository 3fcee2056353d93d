/*
 * Adds wire-movement forces: AddForce scales input by inputScaling, clamps each axis to [-1, 1],
 * applies it times forcePower plus a fixed upward regravityPower, and after StartFlicktion, Update
 * adds drag against velocity.
 */
using UnityEngine;

public class Test2_MoveWireAction : MonoBehaviour {
	// 摩擦中？
	bool flicktionStarted;
	// 摩擦率
	public float flictionRate = 0.4f;
	private Rigidbody2D myRigidbody2D;
	// 飛翔力
	public float forcePower = 3;
	// 摩擦開始速度
	public float flictionStartSpeed = 4;
	public float inputScaling = 1.5f;
	public float regravityPower = 100;

	// Use this for initialization
	void Start () {
		myRigidbody2D = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
		// 摩擦
		if(this.flicktionStarted) {
			const float EPSILON = 0.00001f;
			Vector2 velocity = this.myRigidbody2D.velocity;
			if (velocity.magnitude > EPSILON) {
				Vector2 force = velocity * this.flictionRate * -1;
				// The drag is not multiplied by mass, so the slowdown depends on the body's mass.
				this.myRigidbody2D.AddForce(force * Time.deltaTime);
			}
		}	
	}

	public bool CanMoveWire ()
	{
		return true;
	}

	public void StartFlicktion ()
	{
			this.flicktionStarted = true;
	}
	public void EndFlicktion(){
		this.flicktionStarted = false;
	}

	public void AddForce( Vector2 par){
		// An x input of 0.8 becomes 1.2 and is clamped to 1.
		par = new Vector2(Mathf.Max(-1.0f, Mathf.Min(1.0f, par.x * this.inputScaling)), Mathf.Max(-1.0f, Mathf.Min(1.0f, par.y * this.inputScaling)));
		this.myRigidbody2D.AddForce(par * this.forcePower * Time.deltaTime);
		this.myRigidbody2D.AddForce(Vector2.up * this.regravityPower * Time.deltaTime);
	}
}
