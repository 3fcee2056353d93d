/*
 * Collider check that returns false for the ActorHead layer and true for every other layer; the
 * static form needs no instance.
 */
using UnityEngine;

public class Test2_HitAND_IgnoreActorHead : Test2_HitAND
{
	public override bool AND(Collider2D collider)
	{
		return StaticAND (collider);
	}
	
	public static bool StaticAND(Collider2D collider)
	{
		if(collider.gameObject.layer == LayerMask.NameToLayer("ActorHead"))
			return false;
		
		return true;
	}
}
