/*
 * In Start, subscribes to the tap event of the touch receiver on this object and sets Clicked to
 * true on a tap. Nothing here resets it, so it stays true after the first tap.
 */
using UnityEngine;

public class Test2_ClickListener : MonoBehaviour {
	private Library.SmartPhoneTouchReciever reciever;

	public bool Clicked {
		private set;
		get;
	}

	// Use this for initialization
	void Start () {
		reciever = GetComponent<Library.SmartPhoneTouchReciever> ();
		reciever.TapEvent += ClickedFunc;
	}
	
	// Update is called once per frame
	void Update () {
	}

	void ClickedFunc(Library.SmartPhoneTouchData data) {
		Clicked = true;
	}
}
