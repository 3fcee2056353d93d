/*
 * When any collider in the trigger has Test2_HookMain, spawns splats through Test2_PrefabSplatter
 * and destroys this object.
 */
using UnityEngine;

public class Test2_TaruMain : MonoBehaviour {

	public Test2_HitTrigger trigger;

	private Test2_PrefabSplatter prefabSplatter;

	void Start () {
		prefabSplatter = GetComponent<Test2_PrefabSplatter> ();
	}
	
	void Update () {
		if (trigger.IsHit) {
			foreach (Collider2D item in trigger.HitColliders) {
				Test2_HookMain hook = item.GetComponent<Test2_HookMain> ();
				if (hook != null) {
					// The loop does not stop here, so each hook found this frame makes this call.
					DestroyAndMake ();
				}
			}
		}
	}

	private void DestroyAndMake() {
		prefabSplatter.MakeSplats ();
		Destroy (this.gameObject);
	}
}
