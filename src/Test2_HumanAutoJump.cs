using UnityEngine;

/// <summary>
/// テストのために逐一ジャンプを行う人間
/// </summary>
public class Test2_HumanAutoJump : MonoBehaviour {

	public float jumpRate = 1.2f;
	Test2_JumpAction jumpAction;

	// Use this for initialization
	void Start () {
		jumpAction = GetComponent<Test2_JumpAction>();
	}
	
	// Update is called once per frame
	void Update () {
		if (jumpAction.CanStartJump()) {
			jumpAction.StartJumpUp (jumpRate);
		}
	}
}
