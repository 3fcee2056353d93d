/*
 * One group of keys of the on-screen name keyboard (one row of the table Test2_NameInput sets in
 * str). Update writes str's characters on the key texts in order, a key past the end of str
 * getting an empty text. A key's button calls Push with its number, which adds that key's
 * character to the name through Test2_NameInput.AddBack.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test2_AIUEOParent : MonoBehaviour {
	public string str = string.Empty;
	public Text[] keyTexts;

	public void Update() {
		for (int i = 0; i < keyTexts.Length; i++) {
			keyTexts [i].text = i < str.Length ? str.Substring (i, 1) : string.Empty;
		}
	}

	public void Push(int num) {
		Test2_NameInput.AddBack (str.Substring (num, 1));
	}
}
