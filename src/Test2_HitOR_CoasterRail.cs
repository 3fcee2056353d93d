using UnityEngine;

public class Test2_HitOR_CoasterRail : Test2_HitOR
{	
	public override bool OR(Collider2D collider)
	{
		bool b = false;

		int mask = 1<<LayerMask.NameToLayer("CoasterRail");
		b |= ((mask & 1<<(collider.gameObject.layer & 31)) > 0);
		
		return b;
	}	
}
