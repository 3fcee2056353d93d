/*
 * Destroys its GameObject destroyTime seconds after it starts (Test2_PrefabSplatter sets the time on
 * the pieces it throws out).
 */
using UnityEngine;

public class Test2_AutoDestroy : MonoBehaviour {
	public float destroyTime = 1.0f;

	void Start () {
		Destroy (gameObject, destroyTime);
	}
}
