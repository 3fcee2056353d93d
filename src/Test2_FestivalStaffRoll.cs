/*
 * Shows the clear time as staff-roll text, records a clear entry for stage "sorazima" under the
 * current player name, and saves the log. While either mouse button is held, the roll plays at
 * baisoku speed, and the next scene loads once a flag allows it.
 */
using UnityEngine;

public class Test2_FestivalStaffRoll : MonoBehaviour {
	public TextMesh textMesh;

	public string nextSceneName;

	public Animator animator;

	void Start() {
		var time = new Test2_TimeConverter(Test2_TimeAttackControl.s_passedTime);
		textMesh.text = "クリアタイム ： " + time.GetAllText();
		Test2_PlayerLogManager.AddClearData(Test2_NameInput.PlayerName, "sorazima", 1, Test2_TimeAttackControl.s_passedTime, new Vector2(0, 0));
		Test2_PlayerLogManager.Save();
	}

	public bool canChangeScene;
	public bool poweredChangeScene;

	public float baisoku = 3;
	void Update() {
		if (HasInput()) {
			animator.speed = baisoku;
		} else {
			animator.speed = 1;
		}

		// canChangeScene still needs a held button to leave, while poweredChangeScene leaves on
		// the first frame it is true. Both flags are public and are set from outside this script.
		if (canChangeScene && HasInput()) {
			LoadScene();
		}
		if (poweredChangeScene) {
			LoadScene();
		}
	}

	bool HasInput() {
		return Input.GetMouseButton(0) || Input.GetMouseButton(1);
	}

	void LoadScene() {
		Application.LoadLevel(nextSceneName);
	}
}
