using UnityEngine;

public class Test2_HitOR_Hook : Test2_HitOR
{	
	public override bool OR(Collider2D collider)
	{
		bool accepted = false;

		// ParentTracker を使って フックが Collider を持っているか判定
		Test2_HookMain hook = Test2_ParentTracker.Track<Test2_HookMain>(collider.gameObject);
		
		// hook が null で無ければフックがColliderを持っているということ
		accepted |= (hook != null);
		
		return accepted;
	}
}
