/*
 * Lets colliders pass through. When one enters this trigger, its collisions with both myCollider
 * and this object's own collider are switched off. The pair stays ignored while the collider
 * remains inside; after it leaves, a countdown of ignoreMarginTime seconds runs before collisions
 * are restored. Colliders that hitManager marks as ignored are left alone.
 */
using UnityEngine;
using System.Collections.Generic;

public class Test2_OneWayTrigger : MonoBehaviour {
	
	public Collider2D myCollider;
	private Collider2D collider;

	private Test2_HitManager hitManager;

	void Start () {
		hitManager = GetComponent<Test2_HitManager> ();
		collider = GetComponent<Collider2D> ();
	}

	public float ignoreMarginTime = 0.1f;

	private class ColliderInfo {
		public Collider2D collider;
		private float life;
		private bool isDamage;
		private bool isError;

		public ColliderInfo(Collider2D collider, float life) {
			this.life = life;
			this.collider = collider;
		}

		public void Update() {
			//osaeteできない場合は、Lifeを0にして死を強制する
			if (collider == null) {
				life = 0;
				isError = true;
			}
			if (isDamage) {
				life -= Time.deltaTime;
			}
		}

		public bool IsDead() {
			return (life <= 0);
		}

		public void SetDamage() {
			isDamage = true;
		}

		public bool IsError() {
			return isError;
		}
	}

	private List<ColliderInfo> ignoreList = new List<ColliderInfo>();

	void Update () {
		for (int i = 0; i < ignoreList.Count; i++) {
			ignoreList [i].Update ();
			if (ignoreList [i].IsDead ()) {
				// A destroyed collider has no pair left to restore.
				if (!ignoreList [i].IsError ()) {
					Physics2D.IgnoreCollision (myCollider, ignoreList [i].collider, false);
					Physics2D.IgnoreCollision (collider, ignoreList [i].collider, false);
				}
				ignoreList.RemoveAt (i);
				// Steps back so the entry moved into slot i is not skipped.
				i--;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (hitManager != null) {
			if (hitManager.IsIgnore (other)) {
				return;
			}
		}
		// Re-entering adds another entry, and on exit every entry for that collider starts
		// counting down. A margin of zero or less expires the entry on the next Update, even while
		// the collider is still inside.
		ignoreList.Add (new ColliderInfo (other, ignoreMarginTime));
		Physics2D.IgnoreCollision (myCollider, other, true);
		Physics2D.IgnoreCollision (collider, other, true);
	}

	void OnTriggerExit2D(Collider2D other) {
		if (hitManager != null) {
			if (hitManager.IsIgnore (other)) {
				return;
			}
		}

		foreach (ColliderInfo item in ignoreList) {
			if (item.collider == other) {
				item.SetDamage ();
			}
		}
	}
}
