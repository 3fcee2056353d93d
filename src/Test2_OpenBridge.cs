/*
 * Swings bridgeBody about z from its start angle. While the player is in the trigger, rotate falls
 * by up to openSpeed per frame toward -openMax; otherwise it rises by up to closeSpeed toward
 * -closeMax.
 */
using UnityEngine;

public class Test2_OpenBridge : MonoBehaviour {

	public Test2_HitTrigger playerCheckTrigger;
	public GameObject bridgeBody;
	public float openSpeed;
	public float closeSpeed;

	public float closeMax;
	public float openMax = 90;

	public float rotate;

	private Vector3 startEularAngle;

	void Start () {
		startEularAngle = bridgeBody.transform.localEulerAngles;
	}

	void Update () {
		if (IsHitPlayer ()) {
			float revRotate = Mathf.Max(openMax + rotate, 0);
			// The step never overshoots: with openMax 90, rotate -85 and openSpeed 10, revRotate
			// is 5, so rotate stops at -90.
			rotate += -Mathf.Min (openSpeed, revRotate);
		} else {
			float revRotate = Mathf.Max(-(rotate + closeMax), 0);
			rotate += Mathf.Min (closeSpeed, revRotate);
		}

		bridgeBody.transform.localEulerAngles = startEularAngle + new Vector3 (0, 0, rotate);
	}

	private bool IsHitPlayer() {
		if (!playerCheckTrigger.IsHit) {
			return false;
		}
		// The hit counts as the player if the hit object or any parent has Test2_PlayerMain.
		GameObject current = playerCheckTrigger.HitCollider.gameObject;
		while (current != null) {
			Test2_PlayerMain playerMain = current.GetComponent<Test2_PlayerMain> ();
			if (playerMain != null) {
				return true;
			}
			current = (current.transform.parent != null) ? current.transform.parent.gameObject : null;
		}
		return false;
	}

}
