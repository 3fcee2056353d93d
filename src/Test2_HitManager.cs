/*
 * Keeps the colliders that touch this object's colliders, as the trigger and collision messages report
 * them: Enter adds a collider, Stay refreshes one that Enter added, Exit removes it, and a destroyed or
 * inactive collider drops out (a disabled one stays, as Unity 5 sends no Exit for it: a stuck hook);
 * going inactive forgets them all. A collider counts when the filters on this GameObject pass it: at
 * least one Test2_HitOR accepts it (with none, every collider passes) and every Test2_HitAND accepts it.
 * For each collider the hit position is kept: the contact point of a collision, or for a trigger the point
 * of the other collider's bounds nearest this object's position.
 */
using UnityEngine;
using System.Collections.Generic;

public class Test2_HitManager : MonoBehaviour {
	public class Data {
		public Collider2D collider;
		public Vector2 hitPosition;
	}

	private List<Data> contacts = new List<Data>();

	// The latest counted collision (Test2_HitCollider shows it).
	protected Collision2D hitCollision;

	// Which messages count (Test2_HitTrigger and Test2_HitCollider keep one kind only).
	protected virtual bool CountsTrigger { get { return true; } }
	protected virtual bool CountsCollision { get { return true; } }

	public bool IsHit {
		get { return CollisionData.Count > 0; }
	}

	public Collider2D HitCollider {
		get {
			List<Data> data = CollisionData;
			return data.Count > 0 ? data[0].collider : null;
		}
	}

	public List<Collider2D> HitColliders {
		get { return CollisionData.ConvertAll(d => d.collider); }
	}

	public List<Data> CollisionData {
		get {
			contacts.RemoveAll(d => d.collider == null || !d.collider.gameObject.activeInHierarchy);
			return contacts.FindAll(d => IsCounted(d.collider));
		}
	}

	// With no OR every collider passes, otherwise one OR must accept it; every AND must accept it.
	private bool IsCounted(Collider2D collider) {
		Test2_HitOR[] ors = GetComponents<Test2_HitOR>();
		bool accepted = ors.Length == 0;
		foreach (Test2_HitOR hitOR in ors) {
			accepted |= hitOR.OR(collider);
		}
		if (!accepted)
			return false;

		foreach (Test2_HitAND hitAND in GetComponents<Test2_HitAND>()) {
			if (!hitAND.AND(collider))
				return false;
		}
		return true;
	}

	// Ignored when there are ORs and every IgnoreOR refuses it, or when an AND refuses it.
	public bool IsIgnore(Collider2D collider) {
		Test2_HitOR[] ors = GetComponents<Test2_HitOR>();
		bool ignore = ors.Length > 0;
		foreach (Test2_HitOR hitOR in ors) {
			ignore &= !hitOR.IgnoreOR(collider);
		}
		foreach (Test2_HitAND hitAND in GetComponents<Test2_HitAND>()) {
			ignore |= !hitAND.AND(collider);
		}
		return ignore;
	}

	protected void OnTriggerEnter2D(Collider2D collider) {
		AddTrigger(collider, true);
	}

	protected void OnTriggerStay2D(Collider2D collider) {
		AddTrigger(collider, false);
	}

	protected void OnTriggerExit2D(Collider2D collider) {
		if (CountsTrigger)
			Remove(collider);
	}

	protected void OnCollisionEnter2D(Collision2D collision) {
		AddCollision(collision, true);
	}

	protected void OnCollisionStay2D(Collision2D collision) {
		AddCollision(collision, false);
	}

	protected void OnCollisionExit2D(Collision2D collision) {
		if (CountsCollision)
			Remove(collision.collider);
	}

	// Contacts end when this goes inactive; once active again they count anew from Enter.
	void OnDisable() {
		contacts.Clear();
	}

	private void AddTrigger(Collider2D collider, bool enter) {
		if (!CountsTrigger)
			return;

		// The point of the other collider nearest this object.
		Bounds bounds = collider.bounds;
		Vector3 position = transform.position;
		Vector2 nearest = new Vector2(
			Mathf.Clamp(position.x, bounds.min.x, bounds.max.x),
			Mathf.Clamp(position.y, bounds.min.y, bounds.max.y));
		Add(collider, nearest, enter);
	}

	private void AddCollision(Collision2D collision, bool enter) {
		if (!CountsCollision)
			return;

		if (Add(collision.collider, collision.contacts[0].point, enter) && IsCounted(collision.collider)) {
			hitCollision = collision;
		}
	}

	// Enter adds the contact; Stay only refreshes one that Enter added. False when there is none.
	private bool Add(Collider2D collider, Vector2 hitPosition, bool enter) {
		Data data = contacts.Find(d => d.collider == collider);
		if (data == null) {
			if (!enter)
				return false;
			data = new Data { collider = collider };
			contacts.Add(data);
		}
		data.hitPosition = hitPosition;
		return true;
	}

	private void Remove(Collider2D collider) {
		contacts.RemoveAll(d => d.collider == collider);
	}
}
