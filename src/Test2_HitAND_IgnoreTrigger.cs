/*
 * Collider check that is true for solid colliders and false for any trigger.
 */
using UnityEngine;

public class Test2_HitAND_IgnoreTrigger : Test2_HitAND
{
	public override bool AND(Collider2D collider)
	{
		return StaticAND (collider);
	}
	
	public static bool StaticAND(Collider2D collider)
	{
		return !collider.isTrigger;
	}
}
