/*
 * A Test2_HitManager that counts collision contacts only; trigger messages are left out.
 * HitCollision is the latest collision it counted (the hook reads where and what it struck).
 */
using UnityEngine;

public class Test2_HitCollider : Test2_HitManager {
	protected override bool CountsTrigger { get { return false; } }

	public Collision2D HitCollision {
		get { return hitCollision; }
	}
}
