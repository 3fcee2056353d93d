/*
 * The wind mark of the action game UI. StartWind shows the mark held by the scene's
 * Test2_ActionGameUI and turns it to the wind's direction (0 degrees is a wind to the right);
 * EndWind hides it. The mark's own object is what is shown and hidden, so it is reached through
 * Test2_ActionGameUI, which stays active.
 */
using UnityEngine;

public class Test2_WindUI : MonoBehaviour {

	public static void StartWind(Vector2 power) {
		Test2_WindUI windUI = FindObjectOfType<Test2_ActionGameUI>().windUI;
		windUI.gameObject.SetActive(true);
		windUI.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(power.y, power.x) * Mathf.Rad2Deg);
	}

	public static void EndWind() {
		FindObjectOfType<Test2_ActionGameUI>().windUI.gameObject.SetActive(false);
	}
}
