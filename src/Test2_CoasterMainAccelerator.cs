/*
 * Each frame walks the colliders reported by the sibling Test2_HitTrigger and looks up a
 * Test2_CoasterMain on each, skipping those without one; the speed and acceleration fields are set
 * in the inspector.
 */
using UnityEngine;

public class Test2_CoasterMainAccelerator : MonoBehaviour {
	
	//-----------------------------------------
	// 　Field
	//-----------------------------------------
	private Test2_HitTrigger hitTrigger;
	public float speedMin;
	public float acceleration = 0.01f;
	public float speedMax = 10;

	//-----------------------------------------
	// 　unity function
	//-----------------------------------------
	void Start () {
		hitTrigger = GetComponent<Test2_HitTrigger>();
	}
	
	// Update is called once per frame
	void Update () {
		foreach (Collider2D collider in hitTrigger.HitColliders) {
			Test2_CoasterMain main = collider.gameObject.GetComponent<Test2_CoasterMain>();
			if (main == null) {
				continue;
			}
		}
	}
}
