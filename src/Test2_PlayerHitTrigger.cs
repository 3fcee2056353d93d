/*
 * Trigger that only passes enter and exit events to Test2_HitTrigger for colliders carrying a
 * Test2_ParentTracker whose parent has Test2_PlayerMain. It remembers that player on enter and
 * clears it on exit, so GetPlayerMain reports who is inside.
 */
using UnityEngine;

public class Test2_PlayerHitTrigger : Test2_HitTrigger {

    private Test2_PlayerMain playerMain;

    public Test2_PlayerMain GetPlayerMain() {
        return playerMain;
    }

    void OnTriggerEnter2D(Collider2D collider) {
        Test2_PlayerMain pmain = GetPlayerMain(collider);
        if(pmain!=null){
            base.OnTriggerEnter2D(collider);
            playerMain = pmain;
        }
    }
    void OnTriggerExit2D(Collider2D collider) {
        Test2_PlayerMain pmain = GetPlayerMain(collider);
        if (pmain != null) {
            base.OnTriggerExit2D(collider);
            playerMain = null;
        }
    }
    private Test2_PlayerMain GetPlayerMain(Collider2D collider) {

        Test2_ParentTracker tracker = collider.GetComponent<Test2_ParentTracker>();
        if (tracker == null) return null;
        return tracker.parent.GetComponent<Test2_PlayerMain>();
    }
}
