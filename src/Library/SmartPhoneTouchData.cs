/*
 * One touch as the touch receiver reports it: the world point it is at and the finger that made it
 * (-1 the left mouse button, -2 the right one, else the touch's fingerId).
 */
using UnityEngine;

namespace Library {
	public class SmartPhoneTouchData {
		public Vector2 Position { get; private set; }
		public int FingerID { get; private set; }

		public SmartPhoneTouchData(Vector2 position, int fingerID) {
			this.Position = position;
			this.FingerID = fingerID;
		}
	}
}
