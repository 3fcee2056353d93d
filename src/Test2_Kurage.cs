/*
 * Drifts at centerSpeed every frame and calls the callback given to SetDestroyAction on each frame
 * where hitDetecter reports no hit after it has reported one. hitted is never cleared, and it is
 * set after the check, so the first call comes on the frame after contact ends.
 */
using UnityEngine;

public class Test2_Kurage : MonoBehaviour {

	//-----------------------------------------
	// 　Field
	//-----------------------------------------

	//local
	bool hitted;

	//component
	public Test2_HitManager hitDetecter;
	private System.Action<Test2_Kurage> DestroyAction;

	//speed
	public Vector2 centerSpeed = new Vector2(-2, 0);


	//-----------------------------------------
	// 　normal function
	//-----------------------------------------
	public void SetDestroyAction(System.Action<Test2_Kurage> destroyAction) {
		DestroyAction = destroyAction;
	}

	//-----------------------------------------
	// 　unity function
	//-----------------------------------------
	void Update () {
		transform.position += (Vector3) centerSpeed * Time.deltaTime;

		if (hitted && !hitDetecter.IsHit && DestroyAction != null) {
			DestroyAction(this);
		}

		if (hitDetecter.IsHit) {
			hitted = true;
		}
	}
}
