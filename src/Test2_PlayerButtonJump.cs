/*
 * On start, finds the player's main component on this object and subscribes DoJumpFunction to the
 * jump button receiver's tap event.
 */
using Library;
using UnityEngine;
using UnityEngine.UI;

public class Test2_PlayerButtonJump : MonoBehaviour {

    public SmartPhoneTouchReciever jumpButtonReciever;
    private Test2_PlayerMain playerMain;
    // Use this for initialization
    void Start() {
        playerMain = GetComponent<Test2_PlayerMain>();
        jumpButtonReciever.TapEvent += DoJumpFunction;
    }

    private void DoJumpFunction(SmartPhoneTouchData data) {
    }
}
