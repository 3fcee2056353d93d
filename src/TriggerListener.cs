/*
 * Reports whether a trigger collider overlaps this object; enabling the component clears the flag.
 */
using UnityEngine;

public class TriggerListener : MonoBehaviour {

	private bool hit = false;
	public bool IsHit{get{ return this.hit; }}

	void OnEnable(){
		this.hit = false;
	}

	void OnTriggerEnter2D (Collider2D collider) {
		this.hit = true;
	}

	void OnTriggerStay2D (Collider2D collider) {
		this.hit = true;
	}

	void OnTriggerExit2D (Collider2D collider) {
		this.hit = false;
	}

}
