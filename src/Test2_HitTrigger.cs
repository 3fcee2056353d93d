/*
 * A Test2_HitManager that counts trigger contacts only; collision messages are left out.
 */
using UnityEngine;

public class Test2_HitTrigger : Test2_HitManager {
	protected override bool CountsCollision { get { return false; } }
}
