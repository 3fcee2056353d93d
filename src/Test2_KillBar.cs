/*
 * On a collision, walks up from the hit object through its parents and calls DoKill on the nearest
 * Test2_KillBarListener.
 */
using UnityEngine;

public class Test2_KillBar : MonoBehaviour {
	private void OnCollisionEnter2D(Collision2D collision) {
		GameObject target = collision.gameObject;
		while (target != null) {
			Test2_KillBarListener listener = target.GetComponent<Test2_KillBarListener> ();
			if (listener != null) {
				listener.DoKill ();
				break;
			}
			target = (target.transform.parent != null) ? target.transform.parent.gameObject : null;
		}
	}
}
