/*
 * Collider check that is true unless the collider's own GameObject carries a Test2_HookMain
 * component.
 */
using UnityEngine;

public class Test2_HitAND_IgnoreHook : Test2_HitAND
{
	public override bool AND(Collider2D collider)
	{
		return StaticAND (collider);
	}
	
	public static bool StaticAND(Collider2D collider)
	{
		return collider.GetComponent<Test2_HookMain>() == null;
	}
}
