/*
 * An AND hit filter that refuses a collider whose GameObject holds a component of type T.
 */
using UnityEngine;

public class Test2_HitAND_IgnoreContainClass<T> : Test2_HitAND where T : Component {
	public override bool AND(Collider2D collider) {
		return collider.GetComponent<T>() == null;
	}
}
