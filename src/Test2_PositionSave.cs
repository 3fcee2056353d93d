/*
 * Holds the object at its Start world position and world scale, reapplying them in FixedUpdate,
 * Update and LateUpdate.
 */
using UnityEngine;

public class Test2_PositionSave : MonoBehaviour {

	//-----------------------------------------
	// 　Field
	//-----------------------------------------
	private Vector3 startPosition;
	private Vector3 startScale;


	//-----------------------------------------
	// 　unity function
	//-----------------------------------------
	void Start() {
		startPosition = transform.position;
		startScale = transform.lossyScale;
	}

	void FixedUpdate() {
		SetStartValue();
	}

	void Update() {
		SetStartValue();
	}

	void LateUpdate() {
		SetStartValue();
	}

	void SetStartValue() {
		transform.position = startPosition;


		Vector3 lScale = transform.localScale;
		Vector3 wScale = transform.lossyScale;
		if (wScale != startScale) {
			// Rescales each local axis by start over current world scale: local 1 under a parent
			// that makes world 2, with a start of 1, becomes 0.5.
			transform.localScale = new Vector3(
				lScale.x / wScale.x * startScale.x,
				lScale.y / wScale.y * startScale.y,
				lScale.z / wScale.z * startScale.z
			);
		}
	}
}
