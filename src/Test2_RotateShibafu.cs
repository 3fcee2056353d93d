/*
 * Spins the object by rotateSpeed degrees each frame and pulses its scale along a sine.
 */
using UnityEngine;

public class Test2_RotateShibafu : MonoBehaviour {

	public float rotateSpeed = 3;

	public float scaleRotateSpeed = 0.01f;
	private float scaleRotateRad;

	private Vector3 startScale;
	void Start () {
		startScale = transform.localScale;
	}
	
	void Update () {
		scaleRotateRad += scaleRotateSpeed;

		transform.Rotate (new Vector3 (0, 0, rotateSpeed));
		// Scale swings between 1/3 and 5/3 of the start scale.
		transform.localScale = startScale * (1f + Mathf.Sin (scaleRotateRad) * 2f / 3f);
	}
}
