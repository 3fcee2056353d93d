/*
 * One name suggestion of the name entry. SetText shows a past player name (an empty name hides the
 * button), SetNum shows how many times that name has played, and Push (the button's click) puts
 * the name in place through Test2_NameInput.Exchange.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test2_PlayerNameButton : MonoBehaviour {
	public Text nameText;
	public Text numText;

	public void SetText(string s) {
		nameText.text = s;
		gameObject.SetActive (s != string.Empty);
	}

	public void SetNum(int num) {
		numText.text = string.Empty + num;
	}

	public void Push() {
		Test2_NameInput.Exchange (nameText.text);
	}
}
