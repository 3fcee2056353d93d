/*
 * Accepts a collider on the AreaDetecter layer by testing its layer bit against a one-bit mask.
 */
using UnityEngine;

public class Test2_HitOR_AreaDetecter : Test2_HitOR
{
    public override bool OR(Collider2D collider)
    {
        bool accepted = false;

        int mask = 1 << LayerMask.NameToLayer("AreaDetecter");
        accepted |= ((mask & 1 << (collider.gameObject.layer & 31)) > 0);
        
        return accepted;
    }
}
