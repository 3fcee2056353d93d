/*
 * While a Test2_HookMain touches the wire collider, the speed rises per frame up to
 * wireSlopeSpeedMax and the hook is given a move along the wire. With no hit, the speed drops to
 * zero.
 */
using UnityEngine;

//電柱の滑る部分
public class Test2_SuberuDenchuWire : MonoBehaviour {

	public Test2_DenchuWireWire denchuWireWire;
	public Test2_HitCollider denchuWireCollider;
	public bool doReverse;

	public float wireSlopeSpeedMax = 1f;
	public float wireSlopeAcceleration = 0.02f;
	private float speedNow;

	void Update () {
		if (denchuWireCollider.IsHit) {
			Test2_HookMain hookMain = denchuWireCollider.HitCollision.gameObject.GetComponent<Test2_HookMain> ();
			if (hookMain != null) {
				UpdateSpeed ();
				hookMain.SetNextMove (GetNextHookMove ());
			}
		} else {
			ResetSpeed ();
		}
	}

	private void UpdateSpeed() {
		speedNow = Mathf.Min (wireSlopeSpeedMax, speedNow + wireSlopeAcceleration);
	}

	private void ResetSpeed() {
		speedNow = 0;
	}

	//コースターの次回の位置移動量
	private Vector2 GetNextHookMove() {
		float angle = denchuWireWire.GetDenchuAngle (); 
		// Flipping when the sine is positive makes the move point downward or level. For example,
		// π/4 becomes 5π/4, giving (-0.71,-0.71) times the speed.
		if (Mathf.Sin (angle) > 0) {
			angle += Mathf.PI;
		}
		if (doReverse) {
			angle += Mathf.PI;
		}
		return new Vector2 (Mathf.Cos (angle) * speedNow, Mathf.Sin (angle) * speedNow);
	}
}
