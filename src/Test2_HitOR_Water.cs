using UnityEngine;

public class Test2_HitOR_Water : Test2_HitOR
{	
	public override bool OR(Collider2D collider)
	{
		bool accepted = false;
		
		// ParentTracker を使って エリアが Collider を持っているか判定
		Test2_ChissokuArea area = Test2_ParentTracker.Track<Test2_ChissokuArea>(collider.gameObject);
		
		// area が null で無ければエリアがColliderを持っているということ
		accepted |= (area != null);
		
		return accepted;
	}
}
