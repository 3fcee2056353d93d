/*
 * Holds two static respawn callbacks, which every OnEnable clears. Both must be assigned before
 * Call or CallPrev, because invoking a null delegate throws.
 */
using UnityEngine;

/// <summary>
/// シーン的なリスポーン機能
/// </summary>
public class Test2_SceneRespawnControl : MonoBehaviour {
	public static System.Action respawnAction;
	public static System.Action respawnActionPrev;
    
	void OnEnable() {
		Reset();
	}

	public static void CallPrev() {
		respawnActionPrev();
	}
	
	public static void Call() {
		respawnAction();
	}
	
	public static void Reset() {
		respawnAction = null;
		respawnActionPrev = null;
	}
}
