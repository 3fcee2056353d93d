/*
 * Sets the time attack's timeStop while hitManager reports a hit and clears it when the hit ends,
 * writing only on those changes. hitManager falls back to this object's own component.
 */
using UnityEngine;

 // ギミック持ち部屋
public class Test2_TimeStopArea : MonoBehaviour {

    public Test2_HitManager hitManager;

    Test2_TimeAttackControl timeAttackControl;

    void Start() {
        if(hitManager == null) {
            hitManager = GetComponent<Test2_HitManager>();
        }

        timeAttackControl = GameObject.Find("TimeAttackControl").GetComponent<Test2_TimeAttackControl>();
    }
    
    /// <summary>
    /// Remembers the last state written, so each frame writes to timeAttackControl only on a
    /// transition.
    /// </summary>
    bool stoped = false;
    void Update() {
        if(hitManager.IsHit && !stoped) {
            timeAttackControl.timeStop = true;
            stoped = true;
        }
        if(!hitManager.IsHit && stoped) {
            timeAttackControl.timeStop = false;
            stoped = false;
        }
    }
}
