/*
 * Base of the OR hit filters. A Test2_HitManager on the same GameObject counts a collider when at least
 * one of its OR filters accepts it. IgnoreOR tells Test2_HitManager.IsIgnore whether the filter deals with
 * the collider at all; by default that is what OR says. The base filter accepts nothing.
 */
using UnityEngine;

public class Test2_HitOR : MonoBehaviour {
	public virtual bool OR(Collider2D collider) {
		return false;
	}

	public virtual bool IgnoreOR(Collider2D collider) {
		return OR(collider);
	}
}
