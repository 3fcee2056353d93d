/*
 * At Start, shows the time-attack elapsed time in the ClearTime text, formatted by
 * Test2_TimeConverter.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test2_FestivalClear : MonoBehaviour {

	public Text ClearTime;

	// Use this for initialization
	void Start () {
		var timeConverter = new Test2_TimeConverter (Test2_TimeAttackControl.s_passedTime);
		ClearTime.text = timeConverter.GetAllText ();
	}
}
