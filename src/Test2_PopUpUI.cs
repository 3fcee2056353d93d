/*
 * Keeps an object downDistance below its starting position until DoPopUp, then slides it up to the
 * start position, holds it there and slides it back down. Each phase is timed from the last
 * DoPopUp call.
 */
using UnityEngine;

public class Test2_PopUpUI : MonoBehaviour {

	public float popUpTime;
	public float popUpWaitTime;
	public float popDownTime;
	public float downDistance = 1;
	Vector3 defaultPosition;

	// Use this for initialization
	void Start () {
		// Captured once, and each Update overwrites the position, so other movement of this object
		// is lost.
		defaultPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = GetPosition ();
	}

	const float INF = 1e9f;
	/// <summary>
	/// Starting far in the past puts the object in its lowered rest position from the first frame.
	/// </summary>
	float popUpStartTime = -INF;

	Vector3 GetPosition()
	{
		return defaultPosition + new Vector3 (0, GetDiffY(), 0);
	}


	float GetDiffY()
	{
		float    sabun  = Time.time - popUpStartTime;

		float T0 = popUpTime;
		float T1 = T0 + popUpWaitTime;
		float T2 = T1 + popDownTime;

		float stY = -downDistance;

		// Example with popUpTime 0.5, popUpWaitTime 1, popDownTime 0.5 and downDistance 1: offset
		// -0.5 at 0.25 s, 0 at 1 s, -0.5 at 1.75 s and -1 from 2 s on.
		if (sabun < T0) {
			return stY + (sabun / popUpTime)*downDistance;
		} else if (sabun < T1) {
			return  0;
		} else if (sabun < T2) {
			return  stY + (1.0f - ((sabun-T1)/popDownTime))*downDistance;
		} else {
			return  stY;
		}
	}

	public void DoPopUp()
	{
		// Turns the component back on so Update runs the animation even if it was disabled.
		enabled = true;
		popUpStartTime = Time.time;
	}
}
