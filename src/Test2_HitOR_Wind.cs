using UnityEngine;

public class Test2_HitOR_Wind : Test2_HitOR
{	
	public override bool OR(Collider2D collider)
	{
		bool accepted = false;
		
		// ParentTracker を使って エリアが Collider を持っているか判定
		Test2_WindTimerArea area = Test2_ParentTracker.Track<Test2_WindTimerArea>(collider.gameObject);
		
		// area が null で無ければエリアがColliderを持っているということ
		accepted |= (area != null);
		
		return accepted;
	}
}
