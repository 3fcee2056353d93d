/*
 * Base of the AND hit filters. A Test2_HitManager on the same GameObject counts a collider only when
 * every one of its AND filters accepts it; by default a filter accepts everything.
 */
using UnityEngine;

public class Test2_HitAND : MonoBehaviour {
	public virtual bool AND(Collider2D collider) {
		return true;
	}
}
