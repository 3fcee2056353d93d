using UnityEngine;

public class Test2_HitOR_Player : Test2_HitOR
{	
	public override bool OR(Collider2D collider)
	{
		bool accepted = false;
        
        // ParentTracker を使って プレイヤーが Collider を持っているか判定
        Test2_PlayerMain player = Test2_ParentTracker.Track<Test2_PlayerMain>(collider.gameObject);
        
        // player が null で無ければプレイヤーがColliderを持っているということ
        accepted |= (player != null) && !player.IsDead();
        
        return accepted;
	}

	public override bool IgnoreOR(Collider2D collider)
	{
		bool handled = false;
        
        // ParentTracker を使って プレイヤーが Collider を持っているか判定
        Test2_PlayerMain player = Test2_ParentTracker.Track<Test2_PlayerMain>(collider.gameObject);
        
        // player が null で無ければプレイヤーがColliderを持っているということ
        handled |= (player != null);
        
        return handled;
	}
}
