/*
 * Fetches the Test2_PlayerMain on the same object in Start and exposes a public DoJumpFunction
 * entry point.
 */
using UnityEngine;

public class Test2_JumpButtonReciever : MonoBehaviour {

    Test2_PlayerMain playerMain;


	// Use this for initialization
	void Start () {
        playerMain = base.gameObject.GetComponent<Test2_PlayerMain>();
	}
	
	public void DoJumpFunction()
    {
    }
}
