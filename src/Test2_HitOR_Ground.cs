/*
 * Accepts a collider whose layer bit is set in the ground mask from Test2_SlopeGetter, which can
 * hold several layers.
 */
using UnityEngine;

public class Test2_HitOR_Ground : Test2_HitOR
{	
    public override bool OR(Collider2D collider)
    {
        bool accepted = false;

        int mask = Test2_SlopeGetter.GetGroundMask();
        accepted |= ((mask & 1 << (collider.gameObject.layer & 31)) > 0);
        
        return accepted;
    }
}
