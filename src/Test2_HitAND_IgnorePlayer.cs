/*
 * Collider check that returns false when the collider's attached Rigidbody2D carries
 * Test2_PlayerMain. A collider with no rigidbody, or a rigidbody without that component, returns
 * true.
 */
using UnityEngine;

public class Test2_HitAND_IgnorePlayer : Test2_HitAND
{
	public override bool AND(Collider2D collider)
	{
		return StaticAND (collider);
	}
	
	public static bool StaticAND(Collider2D collider)
	{
		Rigidbody2D rigidbody2D = collider.attachedRigidbody;
		
		if(rigidbody2D == null)
		{
			return true;
		}
		
		Test2_PlayerMain playerMain = rigidbody2D.GetComponent<Test2_PlayerMain>();
		
		if(playerMain == null)
		{
			return true;
		}

		return false;
	}
}
