/*
 * Turns mouse presses and touches that land on this object's collider (world point through
 * Camera.main) into touch events. LongTouchStartEvent fires at the press, LongTouchEndEvent at the
 * release, and TapEvent too when the release comes within tapTime of the press and within
 * tapDistance screen pixels of where it began. The left mouse button is finger -1, the right one
 * -2, and a touch keeps its fingerId.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Library {
	public class SmartPhoneTouchReciever : MonoBehaviour {
		public float tapTime = 0.5f;
		public float tapDistance = 21f;

		public System.Action<SmartPhoneTouchData> TapEvent;
		public System.Action<SmartPhoneTouchData> LongTouchStartEvent;
		public System.Action<SmartPhoneTouchData> LongTouchEndEvent;

		// A press that started on the collider and has not ended yet; points are in screen pixels.
		private class Press {
			public int fingerID;
			public Vector2 startPoint;
			public Vector2 point;
			public float startTime;
		}

		private List<Press> presses = new List<Press>();
		// Unscaled clock, so that taps are timed the same while the game is paused.
		private float clock;
		private Collider2D touchCollider;

		void Start () {
			touchCollider = GetComponent<Collider2D>();
		}

		void Update () {
			clock += Time.unscaledDeltaTime;

			Vector2 mousePoint = Input.mousePosition;
			for (int button = 0; button < 2; button++) {
				int fingerID = -1 - button;
				Press press = Find(fingerID);
				if (press != null && !Input.GetMouseButton(button)) {
					End(press, mousePoint);
				}
				if (Input.GetMouseButtonDown(button)) {
					Begin(fingerID, mousePoint);
				}
			}

			// A touch ends when it is lifted or cancelled, or when it is gone.
			Touch[] touches = Input.touches;
			for (int i = presses.Count - 1; i >= 0; i--) {
				Press press = presses[i];
				if (press.fingerID < 0) {
					continue;
				}
				bool held = false;
				foreach (Touch touch in touches) {
					if (touch.fingerId == press.fingerID) {
						press.point = touch.position;
						held = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
					}
				}
				if (!held) {
					End(press, press.point);
				}
			}
			foreach (Touch touch in touches) {
				if (touch.phase == TouchPhase.Began) {
					Begin(touch.fingerId, touch.position);
				}
			}
		}

		private Press Find(int fingerID) {
			foreach (Press press in presses) {
				if (press.fingerID == fingerID) {
					return press;
				}
			}
			return null;
		}

		private Vector2 ToWorld(Vector2 screenPoint) {
			return Camera.main.ScreenToWorldPoint(screenPoint);
		}

		private void Begin(int fingerID, Vector2 screenPoint) {
			if (Find(fingerID) != null) {
				return;
			}
			Vector2 worldPoint = ToWorld(screenPoint);
			if (!touchCollider.OverlapPoint(worldPoint)) {
				return;
			}

			Press press = new Press();
			press.fingerID = fingerID;
			press.startPoint = screenPoint;
			press.point = screenPoint;
			press.startTime = clock;
			presses.Add(press);

			if (LongTouchStartEvent != null) {
				LongTouchStartEvent(new SmartPhoneTouchData(worldPoint, fingerID));
			}
		}

		private void End(Press press, Vector2 screenPoint) {
			presses.Remove(press);
			SmartPhoneTouchData data = new SmartPhoneTouchData(ToWorld(screenPoint), press.fingerID);

			if (LongTouchEndEvent != null) {
				LongTouchEndEvent(data);
			}
			bool isTap = clock - press.startTime <= tapTime && (screenPoint - press.startPoint).magnitude <= tapDistance;
			if (isTap && TapEvent != null) {
				TapEvent(data);
			}
		}
	}
}
